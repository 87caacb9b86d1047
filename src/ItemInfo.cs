/*
 * Applies its assigned material to the item mesh on start and passes selection of itself to
 * PurchaseManager.
 */
using UnityEngine;

public class ItemInfo : MonoBehaviour
{
	public GameObject itemParent;
	public GameObject itemMeshObject;
	public Material material;
	public GameObject locker;

	void Start()
	{
		itemMeshObject.GetComponent<MeshRenderer>().material = material;
	}

	public void Select()
	{
		PurchaseManager.Instance.Select(this, false);
	}
}
