/*
 * Serializable tree node with an id, a name and a selection flag; Children stays null unless set.
 */
using System.Collections.Generic;

namespace Peldatro.Abstract
{
    [System.Serializable]
    public class TreeData
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public bool IsSelected { get; set; }
        public List<TreeData> Children { get; set; }
    }
}
