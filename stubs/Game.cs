// Stand-in for the game's own types: only the item data that the module's API sets.
using UnityEngine;

public class ItemDrop : MonoBehaviour
{
    public ItemData m_itemData = new ItemData();

    public class ItemData
    {
        public SharedData m_shared = new SharedData();

        public class SharedData
        {
            public bool m_teleportable = true;
            public int m_value;
        }
    }
}
