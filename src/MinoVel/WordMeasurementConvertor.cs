using System;
using Microsoft.Office.Interop.Word;

namespace MinoVel
{
    /// <summary>
    /// Converts Word measurements between units through points. One instance is shared by the DTP
    /// tools; SetApplicationObject binds it to the Word whose measurement unit is the default
    /// unit.
    /// </summary>
    internal sealed partial class WordMeasurementConvertor
    {
        /// <summary>
        /// Word counts a character unit (CharacterUnitLeftIndent and the like) as 12 points.
        /// </summary>
        public const float PointsPerCharacter = 12f;

        private static readonly WordMeasurementConvertor _instance = new WordMeasurementConvertor();

        private Application _application;

        private WordMeasurementConvertor()
        {
        }

        public static WordMeasurementConvertor Instance
        {
            get { return _instance; }
        }

        public void SetApplicationObject(Application application)
        {
            if (application == null)
                throw new ArgumentNullException("application");
            _application = application;
        }

        /// <summary>
        /// Points in one unit: 72 to the inch, 2.54 cm to the inch, 12 to the pica, 96 pixels to
        /// the inch. Undefined has no size and throws.
        /// </summary>
        public static float GetPointsPerUnit(WordMeasurementUnit unit)
        {
            switch (unit)
            {
                case WordMeasurementUnit.Points: return 1f;
                case WordMeasurementUnit.Inches: return 72f;
                case WordMeasurementUnit.Centimeters: return 72f / 2.54f;
                case WordMeasurementUnit.Millimeters: return 72f / 25.4f;
                case WordMeasurementUnit.Picas: return 12f;
                case WordMeasurementUnit.Characters: return PointsPerCharacter;
                case WordMeasurementUnit.Pixels: return 0.75f;
                default: throw new ArgumentOutOfRangeException("unit");
            }
        }

        public WordMeasurementValue ConvertToUnit(WordMeasurementValue value, WordMeasurementUnit unit)
        {
            // A value already in the unit is returned as it is, with no rounding through points.
            if (value.Unit == unit)
                return value;
            return ConvertFromPointsToUnit(value.Value * GetPointsPerUnit(value.Unit), unit);
        }

        public WordMeasurementValue ConvertFromPointsToUnit(float points, WordMeasurementUnit unit)
        {
            return new WordMeasurementValue(points / GetPointsPerUnit(unit), unit);
        }
    }
}
