/*
 * Named groups of GameplayObject members set up in the Unity inspector. GroupManager finds a group
 * by name with a linear scan of its serialized list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EscapeEngine
{
    [System.Serializable]
    public class Group
    {
        [SerializeField]
        private string groupName;

        [SerializeField]
        private List<GameplayObject> members;


        public string GroupName
        {
            get { return groupName; }
        }
        public List<GameplayObject> Members
        {
            get { return members; }
        }
    }

    //-----------------------------------------------
    // GroupManager: 
    // -group list could be changed in Editor, but not on run-time. 
    //-----------------------------------------------
    public class GroupManager : MonoBehaviour
    {
        [SerializeField] 
        private List<Group> groupsList;

        public List<Group> GroupsList
        {
            get { return groupsList; }
        }

        /// <summary>
        /// Returns the first group whose name equals groupName under case-sensitive ordinal
        /// comparison, or null when none matches. With duplicate names, the earlier group in the
        /// list wins.
        /// </summary>
        public Group GetGroup(string groupName)
        {
            for (int i = 0; i < GroupsList.Count; i++)
            {
                Group group = GroupsList[i];
                if (string.Equals(groupName, group.GroupName))
                    return group;
            }

            return null;
        }
    }
}
