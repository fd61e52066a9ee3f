/*
 * Plain holder that pairs one profile with its list of rule phrases. The constructor stores both
 * references as given, without checks, and both properties stay settable afterwards.
 */
using System.Collections.Generic;

namespace MinoVel
{
    internal class SymbolizerProfilePhraseListPair
    {
        public SymbolizerProfilePhraseListPair()
        {
        }

        public SymbolizerProfilePhraseListPair(SymbolizerProfile profile, List<SymbolizerRulePhrase> phraseList)
        {
            Profile = profile;
            PhraseList = phraseList;
        }

        public SymbolizerProfile Profile { get; set; }

        public List<SymbolizerRulePhrase> PhraseList { get; set; }
    }
}
