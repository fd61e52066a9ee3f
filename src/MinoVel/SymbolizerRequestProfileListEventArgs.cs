/*
 * Event data that carries a current profile and a list of other profiles. The parameterless
 * constructor leaves both null, and the other constructor stores the given references without
 * checking them.
 */
using System;
using System.Collections.Generic;

namespace MinoVel
{
    internal class SymbolizerRequestProfileListEventArgs: EventArgs
    {
        public SymbolizerRequestProfileListEventArgs()
        {
        }

        public SymbolizerRequestProfileListEventArgs(SymbolizerProfile currentProfile, List<SymbolizerProfile> otherProfileList)
        {
            CurrentProfile = currentProfile;
            OtherProfiles = otherProfileList;
        }

        public SymbolizerProfile CurrentProfile {
            get;
            set;
        }

        public List<SymbolizerProfile> OtherProfiles {
            get;
            set;
        }
    }
}
