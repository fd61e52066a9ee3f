/*
 * Defines the options for hiding or unhiding table content, and three ways to pick a column for
 * inclusion: by exact header text, by a single index, or by an index range. The options object
 * holds table and row scope enums, and the setters of both reject undefined values. It also holds
 * counts, row range bounds, the condition list and a highlight colour. Its Clone gives a copy
 * whose condition list and colour are separate objects, so editing the copy's conditions leaves
 * the original untouched.
 */
using System;
using System.Collections.Generic;
using JaldeNia;
using static JaldeNia.UI.ColorSelector;


namespace MinoVel
{
  #region Column selection condition classes.
  internal class HideUnhideTableColumnWithHeaderTextExact : IHideUnhideTableColumnConditions
  {
    public string HeaderText { get; set; }

    /// <summary>
    /// Defaults to true, so a new condition matches header text case-sensitively unless this is set
    /// otherwise.
    /// </summary>
    public bool CaseSensitive { get; set; } = true;
  }


  internal class HideUnhideTableColumnWithIndex : IHideUnhideTableColumnConditions
  {
    public int Index { get; set; }
  }


  internal class HideUnhideTableColumnWithIndexRange : IHideUnhideTableColumnConditions
  {
    public int StartIndex { get; set; }

    public int EndIndex { get; set; }
  }
  #endregion



  #region Options type class.
  internal class HideUnhideTableContentOptions : ICloneable<HideUnhideTableContentOptions>, ICloneable
  {
    private HideUnhideTableScope _tableScope = HideUnhideTableScope.AllTables;
    public HideUnhideTableScope TableScope
    {
      get { return this._tableScope; }
      set
      {
        // Enum.IsDefined catches an integer cast to the enum that names no declared member, so the
        // field only ever holds a declared scope.
        if (!Enum.IsDefined(typeof(HideUnhideTableScope), value))
          throw new ArgumentOutOfRangeException("value");
        this._tableScope = value;
      }
    }

    public int TableScopeColumnCount { get; set; }

    public List<IHideUnhideTableColumnConditions> ColumnIncludeConditions { get; set; }

    private HideUnhideTableRowScope _rowScope = HideUnhideTableRowScope.AllRows;
    public HideUnhideTableRowScope RowScope
    {
      get { return _rowScope; }
      set
      {
        if (!Enum.IsDefined(typeof (HideUnhideTableRowScope), value))
          throw new ArgumentOutOfRangeException("value");
        _rowScope = value; 
      }
    }

    public int RowScopeRangeFrom { get; set; }

    public int RowScopeRangeTo { get; set; }

    public SelectedColor FoundTextHighlightColor { get; set; }

    public HideUnhideTableContentOptions Clone()
    {
      // MemberwiseClone copies every field as it stands; the two reference members are then
      // replaced below when they are non-null, so the copy does not share them.
      var that = (HideUnhideTableContentOptions)this.MemberwiseClone();

      if (this.ColumnIncludeConditions != null)
      {
        var newConditions = new List<IHideUnhideTableColumnConditions>(this.ColumnIncludeConditions.Count);

        // Each condition is tested against the three known condition types in turn and rebuilt as
        // a new object. A condition of any other type matches none of the tests and is left out of
        // the new list, so a new condition type needs its own branch here.
        foreach (var condition in this.ColumnIncludeConditions)
        {
          var rcond = condition as HideUnhideTableColumnWithIndexRange;
          if (rcond != null)
          {
            var newCond = new HideUnhideTableColumnWithIndexRange { StartIndex = rcond.StartIndex, EndIndex = rcond.EndIndex };
            newConditions.Add(newCond);
            continue;
          }
          var icond = condition as HideUnhideTableColumnWithIndex;
          if (icond != null)
          {
            var newCond = new HideUnhideTableColumnWithIndex { Index = icond.Index };
            newConditions.Add(newCond);
            continue;
          }
          var hcond = condition as HideUnhideTableColumnWithHeaderTextExact;
          if (hcond != null)
          {
            var newCond = new HideUnhideTableColumnWithHeaderTextExact { HeaderText = hcond.HeaderText, CaseSensitive = hcond.CaseSensitive };
            newConditions.Add(newCond);
          }
        }
        that.ColumnIncludeConditions = newConditions;
      }

      if (this.FoundTextHighlightColor != null)
      {
        that.FoundTextHighlightColor = this.FoundTextHighlightColor.Clone();
      }

      return that;
    }

    object ICloneable.Clone()
    {
      return this.Clone();
    }


    public override string ToString()
    {
      // When ColumnIncludeConditions is null, the ?. yields null, which string.Format writes as
      // empty text after Count=.
      return string.Format("[HideUnhideTableContentOptions: TableScope={0}, TableScopeColumnCount={1}, RowScope={2}, RowScopeRangeFrom={3}, RowScopeRangeTo={4}, ColumnIncludeConditions.Count={5}, FoundTextHighlightColor={6}]", this.TableScope, this.TableScopeColumnCount, this.RowScope, this.RowScopeRangeFrom, this.RowScopeRangeTo, this.ColumnIncludeConditions?.Count, this.FoundTextHighlightColor);
    }
  }
  #endregion
}
