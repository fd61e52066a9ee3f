/*
 * Event data that carries a list of profile and phrase-list pairs. The list can be set whole
 * through the constructor or the property, or built one pair at a time with
 * AddSymbolizerProfilePhraseListPair, which creates the backing list on its first call.
 */
using System;
using System.Collections.Generic;

namespace MinoVel
{
    internal class SymbolizerExternalProfileUpdateEventArgs: EventArgs
    {
        public SymbolizerExternalProfileUpdateEventArgs()
        {
        }

        public SymbolizerExternalProfileUpdateEventArgs(List<SymbolizerProfilePhraseListPair> profilePhraseListPairs)
        {
            ProfilePhraseListPairs = profilePhraseListPairs;
        }

        public List<SymbolizerProfilePhraseListPair> ProfilePhraseListPairs
        {
            get
            {
                // With no list stored, the getter returns a new empty list that is not kept. Items
                // added to that result are lost, so callers should add pairs through
                // AddSymbolizerProfilePhraseListPair.
                if (_profilePhraseListPairs == null)
                {
                    return new List<SymbolizerProfilePhraseListPair>();
                }
                return _profilePhraseListPairs;
            }
            set
            {
                _profilePhraseListPairs = value;
            }
        }

        /// <summary>
        /// Both arguments must be non-null or ArgumentNullException is thrown. Each call appends a
        /// new pair and does no duplicate check.
        /// </summary>
        public void AddSymbolizerProfilePhraseListPair(SymbolizerProfile profile, List<SymbolizerRulePhrase> phraseList)
        {
            if (profile == null)
            {
                throw new ArgumentNullException("profile");
            }
            if (phraseList == null)
            {
                throw new ArgumentNullException("phraseList");
            }
            if (_profilePhraseListPairs == null)
            {
                _profilePhraseListPairs = new List<SymbolizerProfilePhraseListPair>();
            }
            _profilePhraseListPairs.Add(new SymbolizerProfilePhraseListPair(profile, phraseList));
        }

        private List<SymbolizerProfilePhraseListPair> _profilePhraseListPairs;
    }
}
