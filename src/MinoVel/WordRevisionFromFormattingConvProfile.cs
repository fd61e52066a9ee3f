/*
 * A named holder for a list of conversion settings. It is built either from a caller's name or as
 * a factory-default flag paired with the default profile name supplied by the helper.
 */
using System;
using System.Collections.Generic;


namespace MinoVel
{
  /// <summary>
  /// MinoVel.Profile limited to revision from formatting conversion settings. 
  /// </summary>
  internal class WordRevisionFromFormattingConvProfile
  {

    public WordRevisionFromFormattingConvProfile(string name)
    {
      // Null and empty names are both rejected, and both raise ArgumentNullException.
      if (string.IsNullOrEmpty(name)) throw new ArgumentNullException("name");
      this.Name = name;
    }
    public WordRevisionFromFormattingConvProfile(bool isFactoryDefault)
    {
      this.IsFactoryDefault = isFactoryDefault;
      this.Name = WordRevisionFromFormattingConvertionHelpers.GetDefaultProfileName();
    }

    public bool IsFactoryDefault { get; }

    public string Name { get; set; }    

    public List<WordRevisionFromFormattingConversionSetting> ConversionSettings { get; set; }
  }
}
