/*
 * Lets other code or events destroy, hide or show the GameObject carrying this component.
 */
using UnityEngine;

public class DestroyObject : MonoBehaviour 
{
  public void DestroySelf()
  {
    Destroy(this.gameObject);
  }

  public void DisableSelf()
  {
    this.gameObject.SetActive(false);
  }

  public void EnableSelf()
  {
    this.gameObject.SetActive(true);
  }
}
