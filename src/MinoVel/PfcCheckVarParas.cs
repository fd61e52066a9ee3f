using System;

namespace MinoVel
{
    /// <summary>
    /// Paragraph formatting variations preflight check
    /// </summary>
    internal class PfcCheckVarParas : IPfcCheck
    {
        /// <summary>
        /// Type of the check
        /// </summary>
        public PfcCheckType Type
        {
            get
            {
                // Links this check to its PfcCheckType value, which other code switches on.
                return PfcCheckType.ParagraphFormatVariations;
            }
        }


        /// <summary>
        /// Identifier of the check
        /// </summary>
        public string Id
        {
            get
            {
                // Identifier returned exactly as written. Anything that matches on it must use
                // this exact spelling.
                return "para_format_vatiations";
            }
        }


        /// <summary>
        /// Description of the check
        /// </summary>
        public string Description
        {
            get
            {
                return MinoVel.Properties.Resources.PreflightChecker_CheckTitle_VarParas;
            }
        }


        /// <summary>
        /// Is check enabled by default
        /// </summary>
        public bool DefaultActive
        {
            get
            {
                // The paragraph formatting check is on unless turned off.
                return true;
            }
        }


        /// <summary>
        /// Default setting for the check
        /// </summary>
        public object DefaultParameters
        {
            get
            {
                // This is the only check shown that carries a font size normalization default
                // alongside its action and colour. A new instance is built on every read.
                return new PfcCheckParamsVarParas()
                {
                    DefaultAction = PfcHelpers.GetVarParasCheckDefaultAction(),
                    HighlightColor = PfcHelpers.GetVarParasCheckDefaultHighlightColor(),
                    FontSizeNormalization = PfcHelpers.GetVarParasCheckDefaultFontSizeNormalization(),
                    DefaultUncheckAll = PfcHelpers.GetVarParasCheckDefaultUncheckAll()
                };
            }
        }

    }
}
