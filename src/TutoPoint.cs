/*
 * Controls a tutorial pointer. Awake hides it, SetPoint places, rotates and shows it, and it can
 * be hidden again or destroyed.
 */
using UnityEngine;

public class TutoPoint : MonoBehaviour {

	public enum PointAngle { Normal, BottomLeft, BottomRight, TopLeft, TopRight }
	
	public Transform			trfSelf;
	public GameObject			goGroup;
	
	/// <summary>
	/// The order matches the PointAngle enum, because SetPoint uses the enum value as the index.
	/// For example, BottomLeft (1) turns the pointer 130 degrees about z.
	/// </summary>
	protected static readonly Quaternion[] arQtRotate = {
		Quaternion.identity, Quaternion.Euler(0f, 0f, 130f), Quaternion.Euler(0f, 0f, 210f),
		Quaternion.Euler(0f, 0f, 30f), Quaternion.Euler(0f, 0f, -40f)
	};

	#region Singletone (OaO)
	private void Awake() {
		goGroup.SetActive(false);
	}
	#endregion
	
	public void SetParent(Transform trfparent) {
		trfSelf.SetParent(trfparent);
	}
	
	public void SetPoint(Vector3 v3position, PointAngle angle) {
		trfSelf.localPosition = v3position;
		trfSelf.localRotation = arQtRotate[(int) angle];
		goGroup.SetActive(true);
	}
	
	public void DisablePoint() {
		goGroup.SetActive(false);
	}
	
	public void DestroyPoint() {
		Destroy(gameObject);
	}
}
