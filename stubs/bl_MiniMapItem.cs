// Stand-in for the minimap asset's item: the mark an object shows on the minimap.
using UnityEngine;

public class bl_MiniMapItem : MonoBehaviour
{
	public void DestroyItem(bool immediate)
	{
		Destroy(this);
	}
}
