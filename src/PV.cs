using UnityEngine;

/// <summary>
/// Shared values, made once.
/// </summary>
public class PV
{
	public static Vector3 v_0_0_0 = Vector3.zero;
	public static WaitForSeconds wait_4s = new WaitForSeconds(4);
}
