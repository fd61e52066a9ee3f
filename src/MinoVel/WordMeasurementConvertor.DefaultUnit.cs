/*
 * Reads Word's measurement unit option and converts values into that unit. Each call asks Word
 * again, so a change to the option takes effect on the next conversion, and no call works before
 * SetApplicationObject.
 */
using System;
using Microsoft.Office.Interop.Word;

namespace MinoVel
{
    internal sealed partial class WordMeasurementConvertor
    {
        /// <summary>
        /// The measurement unit set in Word's options (inches, centimetres, millimetres, points or
        /// picas). Throws until SetApplicationObject has been called.
        /// </summary>
        public WordMeasurementUnit GetDefaultUnit()
        {
            if (_application == null)
                throw new InvalidOperationException("SetApplicationObject must be called before the default unit is read.");

            Options options = null;
            try
            {
                options = _application.Options;
                switch (options.MeasurementUnit)
                {
                    case WdMeasurementUnits.wdInches: return WordMeasurementUnit.Inches;
                    case WdMeasurementUnits.wdMillimeters: return WordMeasurementUnit.Millimeters;
                    case WdMeasurementUnits.wdPoints: return WordMeasurementUnit.Points;
                    case WdMeasurementUnits.wdPicas: return WordMeasurementUnit.Picas;
                    // Centimetres and any option value not matched above map to centimetres.
                    default: return WordMeasurementUnit.Centimeters;
                }
            }
            finally
            {
                // The Options COM object is released whether the switch returns or throws.
                if (options != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(options);
            }
        }

        public WordMeasurementValue ConvertToDefaultUnit(WordMeasurementValue value)
        {
            // With Word set to inches, 72 pt gives 1 in, and a value already in inches comes back
            // unchanged.
            return ConvertToUnit(value, GetDefaultUnit());
        }

        public WordMeasurementValue ConvertFromPointsToDefaultUnit(float points)
        {
            return ConvertFromPointsToUnit(points, GetDefaultUnit());
        }
    }
}
