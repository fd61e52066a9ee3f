/*
 * Bundles a check type with the match records to process and their parameters. The constructor
 * rejects any value not defined in PfcCheckType as well as None; matches and parameters are stored
 * as given, and the properties cannot be changed from outside afterwards.
 */
using System;
using System.Collections.Generic;

namespace MinoVel
{
    internal class PfcMatchProcessorScope
    {

        public PfcMatchProcessorScope(PfcCheckType checkType, 
            List<PfcMatchRecordProcessingInfo> matches, 
            object parameters)
        {
            if ( !Enum.IsDefined(typeof(PfcCheckType), checkType) || checkType == PfcCheckType.None)
                throw new ArgumentOutOfRangeException("checkType");
            CheckType = checkType;
            Matches = matches;
            Parameters = parameters;
        }


        public List<PfcMatchRecordProcessingInfo> Matches { get; private set; }
        public PfcCheckType CheckType { get; private set; }
        public object Parameters { get; private set; }
    }
}
