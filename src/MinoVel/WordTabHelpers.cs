/*
 * Models a single tab stop and a set of tab editing settings, each with value equality, hashing
 * and cloning. WordTab compares position, alignment and leader. WordTabEditingSettings adds three
 * default-tab fields and a custom tab list, and compares that list without regard to order. It
 * also builds a text signature in which tab order does count. The custom tab list is kept non-null
 * by its initializer, the setter and ClearTabs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Word;
using JaldeNia.Office.Word;


namespace MinoVel
{
  #region Supporting types used by multiple classes/methods.
  /// <summary>
  /// MinoVel.WordTab
  /// </summary>  
  internal class WordTab : IEquatable<WordTab>, JaldeNia.ICloneable<WordTab>, ICloneable
  {   
    public WordTab()
    {
      // Only Position gets a value here; Alignment and Leader keep the default value of their enum
      // types.
      this.Position = WordMeasurementValue.Zero;
    }

    public WordTab(WordMeasurementValue position, WordTabAlignment alignment, WordTabLeader leader)
    {
      this.Position    = position;
      this.Alignment   = alignment;
      this.Leader      = leader;
    }


    // Properties: 

    /// <summary>
    /// MinoVel.WordTab.Position
    /// </summary>
    public WordMeasurementValue Position { get; set; }

    /// <summary>
    /// MinoVel.WordTab.Alignment
    /// </summary>
    public WordTabAlignment Alignment { get; set; }

    /// <summary>
    /// MinoVel.WordTab.Leader
    /// </summary>
    public WordTabLeader Leader { get; set; }


    // Equality:
    public bool Equals(WordTab other)
    {
      if (other == null)
        return false;
      if (object.ReferenceEquals(this, other))
        return true;

      // Position is compared with the == operator of WordMeasurementValue, while the two enums use
      // Equals.
      if (!(this.Position == other.Position))
        return false;
      if (!this.Alignment.Equals(other.Alignment))
        return false;
      if (!this.Leader.Equals(other.Leader))
        return false;

      return true;
    }

    public override bool Equals(object obj)
    {
      WordTab that = obj as WordTab;
      if (that == null) return false;
      return this.Equals(that);
    }

    public static bool operator == (WordTab item1, WordTab item2)
    {
      // Casting to object keeps these null tests from calling this operator again; Object.Equals
      // then returns true only when both sides are null.
      if ((object)item1 == null || (object)item2 == null)
        return Object.Equals(item1, item2);         
      return item1.Equals(item2);
    }

    public static bool operator != (WordTab item1, WordTab item2)
    {
      if ((object)item1 == null || (object)item2 == null)
        return !Object.Equals(item1, item2);
      return !(item1.Equals(item2));
    }
    
    public override int GetHashCode()
    {
      unchecked
      {
        // The usual 17/23 combination; unchecked lets the multiplications wrap on overflow instead
        // of throwing in a checked build.
        int hash = 17;
        hash = hash * 23 + this.Position.GetHashCode();
        hash = hash * 23 + this.Alignment.GetHashCode();
        hash = hash * 23 + this.Leader.GetHashCode();
        return hash;
      }
    }

    #region ICloneable<WordTab> Members
    public WordTab Clone()
    {
      // A shallow member copy: the three property values are copied as they stand, so a
      // reference-type Position would be shared with the original.
      return (WordTab) this.MemberwiseClone();
    }

    #region ICloneable Members

    object ICloneable.Clone()
    {
      return this.Clone();
    }

    #endregion ICloneable Members
    #endregion
  }
  #endregion



  #region Settings types.

  /// <summary>
  /// MinoVel.WordTabEditingSettings
  /// </summary>
  internal class WordTabEditingSettings : JaldeNia.IObjectSignature, IEquatable<WordTabEditingSettings>, JaldeNia.ICloneable<WordTabEditingSettings>, ICloneable
  {
    #region Fields:

    // The backing field for the public property "CustomTabs":
    private List<WordTab> _customTabs = new List<WordTab>();
    
    #endregion Fields



    #region Properties:

    public bool ClearAllTabStops { get; set; }
    
    public bool SetDefaultTabStops { get; set; }
    
    public float DefaultTabStop { get; set; }
    
    public List<WordTab> CustomTabs
    {
      get { return this._customTabs; }
      set
      {
        // Rejecting null keeps _customTabs non-null, which AddTab, GetHashCode and Clone rely on.
        if (value == null) throw new ArgumentNullException("value");
        this._customTabs = value; 
      }
    } 

    #endregion Properties

    #region Methods:

    public void AddTab(WordTab tab)
    {
      // This overload stores the given object itself and does not check its alignment or leader,
      // unlike the overload below.
      if (tab == null) throw new ArgumentNullException("tab");
      this._customTabs.Add(tab);
    }

    public void AddTab(WordMeasurementValue position, WordTabAlignment alignment, WordTabLeader leader)
    {
      // An integer cast to the enum that is not a declared member is rejected before any tab is
      // built.
      if (!Enum.IsDefined(typeof (WordTabAlignment), alignment))
        throw new ArgumentOutOfRangeException("alignment");

      if (!Enum.IsDefined(typeof (WordTabLeader), leader))
        throw new ArgumentOutOfRangeException("leader");
     
      var tab = new WordTab(position, alignment, leader);
      this._customTabs.Add(tab);
    }

    public void ClearTabs()
    {
      // A fresh list is assigned instead of clearing the old one, so a list obtained earlier from
      // CustomTabs keeps its tabs and no longer affects these settings.
      this._customTabs = new List<WordTab>();
    }
    #endregion


    #region IObjectSignature
    public string GetSignature()
    {
      var  sysib = new System.Text.StringBuilder();
      // The booleans format as True or False, and the float uses the current culture's default
      // formatting.
      sysib.AppendFormat("<O:CAT>{0}</O:CAT><O:SDT>{1}</O:SDT><O:DT>{2}</O:DT>",this.ClearAllTabStops, this.SetDefaultTabStops, this.DefaultTabStop);

      if (this._customTabs != null && this._customTabs.Count > 0)
      {
        for (var i = 0; i < this._customTabs.Count; i++)
        {
          var tab = this._customTabs[i];
          // Each tab gets a 1-based numbered tag; for example, the second tab is wrapped in CT2
          // tags. Reordering the tabs therefore changes the signature, even though Equals ignores
          // order.
          sysib.AppendFormat("<CT{3}><P>{0}</P><L>{1}</L><A>{2}</A></CT{3}>",tab.Position.GetSignature(),tab.Leader,tab.Alignment, i+1);
        }
      }
      return sysib.ToString();
    }
    #endregion


    #region Equality:

    public bool Equals(WordTabEditingSettings other)
    {
      if (other == null)
        return false;
      if (object.ReferenceEquals(this, other))
        return true;

      if (!this.ClearAllTabStops.Equals(other.ClearAllTabStops))
        return false;
      if (!this.SetDefaultTabStops.Equals(other.SetDefaultTabStops))
        return false;
      // float.Equals treats NaN as equal to NaN, unlike ==.
      if (!this.DefaultTabStop.Equals(other.DefaultTabStop))
        return false;

      // Tabs are compared regardless of order, and GetHashCode combines them without regard to
      // order, so two settings that are Equal hash alike even when their tabs are ordered differently.
      if (!JaldeNia.Collections.CollectionHelpers.ScrambledEquals(this.CustomTabs, other.CustomTabs))
        return false;

      return true;
    }

    public override bool Equals(object obj)
    {
      WordTabEditingSettings that = obj as WordTabEditingSettings;
      if (that == null) return false;
      return this.Equals(that);
    }

    public static bool operator ==(WordTabEditingSettings item1, WordTabEditingSettings item2)
    {
      if ((object)item1 == null || (object)item2 == null)
        return Object.Equals(item1, item2);
      return item1.Equals(item2);
    }

    public static bool operator !=(WordTabEditingSettings item1, WordTabEditingSettings item2)
    {
      if ((object)item1 == null || (object)item2 == null)
        return !Object.Equals(item1, item2);
      return !(item1.Equals(item2));
    }

    public override int GetHashCode()
    {
      unchecked
      {
        int hash = 17;
        hash = hash * 23 + this.ClearAllTabStops.GetHashCode();
        hash = hash * 23 + this.SetDefaultTabStops.GetHashCode();
        hash = hash * 23 + this.DefaultTabStop.GetHashCode();

        // Tab hashes are added, so their order does not matter: tabs hashing 5 and 7 contribute 12
        // either way, and the sum wraps under unchecked.
        int tabsHash = 0;
        foreach (var tab in this._customTabs)
        {
          tabsHash += tab.GetHashCode();
        }
        hash = hash * 23 + tabsHash;

        return hash;
      }
    }

    #endregion


    #region ICloneable<WordTabEditingSettings> Members
    public WordTabEditingSettings Clone()
    {
      // A new instance is built rather than a member copy, so the copy gets its own tab list.
      var that = new WordTabEditingSettings { ClearAllTabStops = this.ClearAllTabStops, SetDefaultTabStops = this.SetDefaultTabStops, DefaultTabStop = this.DefaultTabStop };

      if (this.CustomTabs.Count > 0)
      {
        // Each tab is cloned as well, so editing a tab in the copy does not change the original's
        // tab.
        that.CustomTabs.AddRange(this.CustomTabs.Select(ct => ct.Clone()));
      }
      return that;
    }

    #region ICloneable Members

    object ICloneable.Clone()
    {
      return this.Clone();
    }

    #endregion ICloneable Members
    #endregion

  }
  #endregion
}
