/*
 * Specializes the detail view for the collection screen. It adds a "not possessed" overlay on the
 * inherited atlas and fixes the background height at 680 and the dash line bottom at -1. It also
 * overrides the +/- and sale button setup with empty bodies, so neither set of buttons is built.
 * notPossession switches between the overlay and the item icon.
 */
using UnityEngine;

public class AL_ColldectionDetailView : AL_DetailView {
	UISprite m_spriteNotpossession;

	protected override void Awake () {
		base.Awake ();

		//未所持
		UIAtlas.Sprite notpossession_sprite = atlas.addSprite("notPossession", new Rect(720, 160, 256, 256));
		GameObject notpossession_obj = new GameObject("notPossessionObj");
		notpossession_obj.transform.parent = m_trans;
		notpossession_obj.transform.localPosition = new Vector3(62, -122, -1);
		
		m_spriteNotpossession = notpossession_obj.AddComponent<UISprite>();
		m_spriteNotpossession.pivot = UIWidget.Pivot.TopLeft;
		m_spriteNotpossession.atlas = atlas;
		m_spriteNotpossession.spriteName = notpossession_sprite.name;
		m_spriteNotpossession.depth = 30;
		
		m_spriteNotpossession.enabled = false;
	}

	// Use this for initialization
	void Start () {
		m_spriteNotpossession.MakePixelPerfect();
		// Start resets the view to the possessed state, which shows the icon and hides the overlay
		// until the owner says otherwise.
		notPossession = false;
	}
	
	// Update is called once per frame
	protected override void Update () {
		base.Update ();
	}

	public override int bgHeight {
		get {
			return 680;
		}
	}

	public override float dashLineBottomY {
		get {
			return -1;
		}
	}

	protected override void setIncDecButtonObject(UIAtlas.Sprite minus_n_sprite, UIAtlas.Sprite minus_p_sprite,
	                                UIAtlas.Sprite plus_n_sprite, UIAtlas.Sprite plus_p_sprite ) {
	}

	protected override void setSaleButtonObject(UIAtlas.Sprite sale_n_sprite, UIAtlas.Sprite sale_p_sprite, UIAtlas.Sprite disable_sprite) {
	}

	/// <summary>
	/// This is write-only, and it always shows exactly one of the two: the overlay or the icon.
	/// </summary>
	public bool notPossession {
		set {
			bool active = value;
			m_spriteNotpossession.enabled = active;
			m_spriteIcon.enabled = !active;
		}
	}
}
