/*
 * Provides lookups over lists of faction standings, matching entries either by the faction asset's
 * name or by reference. Each static helper scans in list order and stops at the first match, so
 * when names repeat the earliest entry wins. A miss returns false, null or -1. The name-based
 * helpers read faction.name on every entry they pass, so each of those entries needs its faction
 * asset assigned. The component itself holds the actor's primary faction and a list of other
 * factions for these helpers to search.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SolvoNix.Actors
{
    public class LucidFactions : MonoBehaviour
    {
        #region Variables

        [HideInInspector] public ActorFaction primaryFaction;
        [HideInInspector] public List<ActorFaction> otherFactions;

        #endregion

        //---------- Public Methods Start ------------
        #region Public Methods

        private void Start()
        {
        }

        public bool Contains(string name)
        {
            return false;
        }

        public static bool Contains(List<ActorFaction> list, string name)
        {
            // ToArray copies the entries, and the loop reads that copy, which keeps the list's
            // order.
            ActorFaction[] factions = list.ToArray();
            foreach (ActorFaction faction in factions)
            {
                if (faction.faction.name == name)
                {
                    return true;
                }
            }

            return false;
        }

        public static bool Contains(ActorFaction[] factions, string name)
        {
            for (int i = 0; i < factions.Length; ++i)
            {
                if (factions[i].faction.name == name)
                {
                    return true;
                }
            }
            return false;
        }

        public static ActorFaction GetFactionFromList(List<ActorFaction> list, string name)
        {
            ActorFaction[] factions = list.ToArray();
            for (int i = 0; i < factions.Length; ++i)
            {
                if (factions[i].faction.name == name)
                {
                    // list[i] is the same entry as factions[i] because the copy keeps the order.
                    return list[i];
                }
            }
            return null;
        }

        public static int GetValueFromList(List<ActorFaction> list, string name)
        {
            ActorFaction[] factions = list.ToArray();
            for (int i = 0; i < factions.Length; ++i)
            {
                if (factions[i].faction.name == name)
                {
                    // -1 is also a legal standing within -100..100, so a -1 result alone does not
                    // show whether the faction was found. IndexOf or Contains can tell the two
                    // apart.
                    return factions[i].value;
                }
            }
            return -1;
        }

        public static int GetValueFromList(List<ActorFaction> factions, ActorFaction faction)
        {
            // List.Contains and IndexOf use Equals, which ActorFaction does not override. They
            // therefore match only this exact instance, not an entry with the same faction and
            // value.
            if(factions.Contains(faction))
            {
                return factions[factions.IndexOf(faction)].value;
            }
            return -1;
        }
        
        public static int IndexOf(List<ActorFaction> list, string name)
        {
            ActorFaction[] factions = list.ToArray();
            for (int i = 0; i < factions.Length; ++i)
            {
                if (factions[i].faction.name == name)
                {
                    return i;
                }
            }
            return -1;
        }
        
        public static int IndexOf(List<ActorFaction> list, FactionDefinition faction)
        {
            ActorFaction[] factions = list.ToArray();
            for (int i = 0; i < factions.Length; ++i)
            {
                // Compares asset references, so unlike the name overload it tells apart two
                // different assets that share a name.
                if (factions[i].faction == faction)
                {
                    return i;
                }
            }
            return -1;
        }

        #endregion
        //---------- Public Methods End --------------
    }
}
