using UnityEngine;

/// <summary>
/// One selectable kitchen tool icon; presses are passed to the KitchenMgr with its type and index.
/// </summary>
public class ToolItem : MonoBehaviour {

	protected int			type;
	protected int			index;
	public UISprite			imgSelf;
	public GameObject		goSelect;
	public GameObject		goUse;
	public GameObject		goCover;
	public GameObject		goLock;
	public GameObject		goBadge;
	public PlayAudioSource	plasSelf;
	// Icon Sprite Size
	protected int			iWidth;
	protected int			iHeight;
	
	[HideInInspector] public KitchenMgr		cmpKitchenMgr;
	
	#region Singletone (OaO)
	/// <summary>
	/// The icon's inspector size is kept as the largest box later sprites may fill.
	/// </summary>
	private void Awake() {
		// Set Icon Width/Height
		iWidth = imgSelf.width;
		iHeight = imgSelf.height;
	}
	#endregion
	
	public Transform GetSelectTransform() {
		// Get Select Group Transform
		return gameObject.GetComponent<Transform>();
	}
	
	public void SetItemInfo(int itemtype, int itemindex) {
		// Set Item Info
		type = itemtype;
		index = itemindex;
	}
	
	public void SetSound(AudioSource ascommon) {
		// Set Audio Source
		plasSelf.audioSource = ascommon;
	}
	
	/// <summary>
	/// itype indexes the manager's atlas array and must be in range. Sprites larger than the box
	/// shrink by the smaller factor to keep their aspect: 200x100 in a 100x100 box uses 0.5 and
	/// gives 100x50. Smaller sprites stay pixel-perfect.
	/// </summary>
	public void SetIcon(int itype, int inum) {
		// Set Sprite
		imgSelf.atlas = cmpKitchenMgr.arAtlasToolIcon[itype];
		imgSelf.spriteName = inum.ToString();
		imgSelf.MakePixelPerfect();
		// Check Size
		if (imgSelf.width > iWidth || imgSelf.height > iHeight) {
			// Check Width/Height Factor
			float faW = (float)iWidth / imgSelf.width;
			float faH = (float)iHeight / imgSelf.height;
			// Use Near W/H Factor To Resize
			if (faW < faH) {
				imgSelf.width = (int)(imgSelf.width * faW);
				imgSelf.height = (int)(imgSelf.height * faW);
			}
			else {
				imgSelf.width = (int)(imgSelf.width * faH);
				imgSelf.height = (int)(imgSelf.height * faH);
			}
		}
	}
	
	public void SetIconColor(Color clr) {
		// Set Icon Color
		imgSelf.color = clr;
	}
	
	public void SetBadge(bool bactive) {
		// Set Badge Active
		goBadge.SetActive(bactive);
	}
	
	/// <summary>
	/// 0 shows the lock and cover, 1 only the cover, and 2 neither.
	/// </summary>
	public void SetItemAvailable(int ihave) {
		// Set Cover Active
		goCover.SetActive(ihave != 2);
		// Set Paw Active 0:Lock 1:None 2:Have
		goLock.SetActive(ihave == 0);
	}
	
	/// <summary>
	/// Marking an item used also hides its badge; clearing it does not bring the badge back.
	/// </summary>
	public void SetItemUsed(bool bused) {
		// Set Used Active
		goUse.SetActive(bused);
		// If Used Remove Badge
		if (bused)
			goBadge.SetActive(false);
	}
	
	public void SetItemSelected(bool bselected) {
		// Set Select Active
		goSelect.SetActive(bselected);
	}
	
	#region Btn Listener (OaO)
	public void BtnSelectedItem() {
		// Selected At KitchenMgr
		cmpKitchenMgr.BtnSelectToolItem(type, index);
	}
	#endregion
}
