/*
 * Presents a looping carousel of comics with two containers: one holds the comic on screen and the
 * other slides in with the next or previous one. Setup picks the opening comic and slides it in
 * from the right. Swipe retargets both containers and starts a slide, and DoUpdate advances the
 * shared switchTime until the slide completes and marks the arriving comic read. While
 * switchingComic is set, swipes are ignored and the unlock text is hidden.
 */
using UnityEngine;

public class ComicManager : MonoBehaviour
{
	public ComicContainer[] comicContainers = new ComicContainer[2];
	public Comic[] comics;
	public float comicSwitchSpeed = 3f;
	private bool unread;
	public Vector3 leftPosition;
	public Vector3 centerPosition;
	public Vector3 rightPosition;
	public Transform comicCamTransform;
	
	public Mesh comicMesh;
	public Renderer[] comicFrameRenderer;
	public Mesh lockedComicMesh;

	private int comicIndex;

	private bool switchingComic;
	private Vector3 startPos0;
	private Vector3 endPos0;
	private Vector3 startPos1;
	private Vector3 endPos1;
	private float switchTime;
	private static ComicManager instance;
	public static ComicManager Instance {
		get { return ComicManager.instance; }
	}
	public AudioClip flipPageSwoosh;

	private void Awake()
	{
		// Instance is the last ComicManager to wake. Each comic is initialized before the unread
		// flag is computed from it.
		ComicManager.instance = this;

		foreach(var comic in this.comics)
		{
			comic.Initialize();
		}

		this.UpdateUnreadFlag();
	}
	
	public bool Unread { get{ return this.unread; } }

	/// <summary>
	/// One-based for display, so comicIndex 0 reads as 1.
	/// </summary>
	public int ComicIndex { get { return this.comicIndex + 1; } }

	public int ComicsCount { get { return this.comics.Length; } }

	public string ComicTitle { get { return this.comics[this.comicIndex].localizedName; } }

	public bool ShowUnlockText { get { return !this.comics[this.comicIndex].unlocked && !this.switchingComic; } }
	
	private void Start()
	{
		switch(SFTools.GetAspectRatio())
		{
			case ScreenAspectRatio.AR3by4:
				this.comicCamTransform.localPosition = new Vector3(0, 0, 0.0433946f);
				break;
			case ScreenAspectRatio.AR2by3:
				this.comicCamTransform.localPosition = new Vector3(0, 0, 0f);
				break;
			case ScreenAspectRatio.AR9by16:
				this.comicCamTransform.localPosition = new Vector3(0, -0.00334787f, 0.365376f);
				break;
			case ScreenAspectRatio.AR9by15:
				this.comicCamTransform.localPosition = new Vector3(0, -0.00334787f, 0.1989682f);
				break;
			default:
				// Unlisted aspect ratios use the 9:16 camera position.
				goto case ScreenAspectRatio.AR9by16;
		}
	}
	
	public void Setup()
	{
		this.startPos0 = this.rightPosition;
		this.endPos0 = this.centerPosition;
		this.startPos1 = this.endPos1 = this.leftPosition;

		// Example: with comics [read and unlocked, unread and locked, unread and unlocked], the
		// first search stops at index 1. That comic is locked, so the second search restarts and
		// settles on index 0.
		if(this.unread)
		{
			this.comicIndex = 0;
			
			while(this.comicIndex < this.comics.Length)
			{
				if(this.comics[this.comicIndex].Unread)
				{
					break;
				}
				else
				{
					this.comicIndex++;
				}
			}
		}
		
		if(!this.comics[this.comicIndex].unlocked)
		{
			this.comicIndex = 0;
			while(this.comicIndex < this.comics.Length)
			{
				if(this.comics[this.comicIndex].unlocked)
				{
					break;
				}
				else
				{
					this.comicIndex++;
				}
			}
		}
		
		// Reached when no comic is unlocked; the first comic is then shown with the locked mesh.
		if(this.comicIndex == this.comics.Length)
		{
			this.comicIndex = 0;
		}
		this.comicContainers[0].SetComic(this.comics[comicIndex].unlocked ? this.comicMesh : this.lockedComicMesh, this.comics[this.comicIndex].comicTexture, this.comics[this.comicIndex].unlocked);
		this.comicContainers[0].animation.Play();
		// The idle container waits off screen at the left, and because startPos1 and endPos1 are
		// both left, the slide leaves it there.
		this.comicContainers[1].transform.localPosition = this.leftPosition;

		this.switchTime = 0f;
		this.switchingComic = true;
		SoundManager.Instance.PlaySound(this.flipPageSwoosh, false, 1f, 128);
	}

	public void Swipe(Direction direction)
	{
		if(!this.switchingComic)
		{
			switch(direction)
			{
			case Direction.Left:
	
				// Container 0 takes over the comic now at the center, and UpdateComicPositions(0)
				// below snaps both containers to their start points at once. The handover
				// therefore looks seamless, whichever container was showing that comic.
				this.startPos0 = this.endPos1 = this.centerPosition;
				this.endPos0 = this.leftPosition;
				this.startPos1 = this.rightPosition;
				
				this.switchTime = 0f;
				this.switchingComic = true;
				
				this.comicContainers[0].SetComic(this.comics[this.comicIndex].unlocked ? this.comicMesh : this.lockedComicMesh, this.comics[this.comicIndex].comicTexture, this.comics[this.comicIndex].unlocked);
	
				// Wraps past the last comic: with four comics, index 3 becomes 0.
				this.comicIndex++;
				if(this.comicIndex >= this.comics.Length)
				{
					this.comicIndex = 0;
				}
				
				this.comicContainers[1].SetComic(this.comics[this.comicIndex].unlocked ? this.comicMesh : this.lockedComicMesh, this.comics[this.comicIndex].comicTexture, this.comics[this.comicIndex].unlocked);
				this.comicContainers[1].animation.Play();
				
				this.UpdateComicPositions(0);
				SoundManager.Instance.PlaySound(this.flipPageSwoosh, false, 1f, 128);
				break;
	
			case Direction.Right:
				
				this.startPos0 = this.endPos1 = this.centerPosition;
				this.startPos1 = this.leftPosition;
				this.endPos0 = this.rightPosition;
				
				this.switchTime = 0f;
				this.switchingComic = true;
				
				this.comicContainers[0].SetComic(this.comics[this.comicIndex].unlocked ? this.comicMesh : this.lockedComicMesh, this.comics[this.comicIndex].comicTexture, this.comics[this.comicIndex].unlocked);
	
				// Wraps the other way: index 0 becomes comics.Length - 1.
				this.comicIndex--;
				if(this.comicIndex < 0)
				{
					this.comicIndex = this.comics.Length - 1;
				}
				
				this.comicContainers[1].SetComic(this.comics[this.comicIndex].unlocked ? this.comicMesh : this.lockedComicMesh, this.comics[this.comicIndex].comicTexture, this.comics[this.comicIndex].unlocked);
				this.comicContainers[1].animation.Play();
				
				this.UpdateComicPositions(0);
				SoundManager.Instance.PlaySound(this.flipPageSwoosh, false, 1f, 128);
				break;
			}
		}
	}

	public void DoUpdate()
	{
		if(this.switchingComic)
		{
			// With comicSwitchSpeed 3 a slide takes about a third of a second. Clamp01 lands
			// exactly on 1, which the equality test below relies on.
			this.switchTime = Mathf.Clamp01(this.switchTime + Time.deltaTime * this.comicSwitchSpeed);

			this.UpdateComicPositions(this.switchTime);

			if(this.switchTime == 1f)
			{
				this.switchingComic = false;
				
				// Only the comic that ends up at the center is marked read, and only once its
				// slide is complete.
				if(this.comics[this.comicIndex].Unread)
				{
					this.comics[this.comicIndex].Read();
				}
			}
		}
	}
	
	private void UpdateComicPositions(float t)
	{
		this.comicContainers[0].transform.localPosition = Vector3.Lerp(this.startPos0, this.endPos0, t);
		this.comicContainers[1].transform.localPosition = Vector3.Lerp(this.startPos1, this.endPos1, t);
	}
	
	public void UpdateUnreadFlag()
	{
		this.unread = false;
		
		foreach(Comic comic in this.comics)
		{
			// Stays false for an empty list; any single unread comic makes it true.
			this.unread |= comic.Unread;
		}
	}
}
