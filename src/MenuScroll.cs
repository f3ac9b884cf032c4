/*
 * Runs a three-panel horizontal page carousel for the detail view, the Zukan page list and the
 * Album pages. Normalized position 0.5 shows the current page, and 0 or 1 show its neighbours.
 * Update calls checkTouch each frame. Button animations started by pageUp or pageDown take
 * priority; otherwise a swipe is sampled into ScrollSpeed, and after release
 * scroll_plus_caseNoTouch glides or snaps the position. Reaching an end commits the page change
 * through the Zukan or Album script, while UpdatePage previews the neighbour's page number.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class MenuScroll : MonoBehaviour {
	/// <summary>
	/// Gain that turns summed finger motion, divided by screen width, into a per-frame position
	/// change; it also scales the button animation speed.
	/// </summary>
	float ScrollSpeed_k = 3.6f;
	/// <summary>
	/// Smallest step per frame during a glide, and the distance at which the position snaps to 0,
	/// 0.5 or 1.
	/// </summary>
	float ScrollSpeedMin = 0.012f;
	/// <summary>
	/// Dead zone around 0, 0.5 and 1 that decides which way a glide heads and when a neighbour
	/// preview shows.
	/// </summary>
	float ScrollMin = 0.01f;

	bool isPageSet = false;

	/// <summary>
	/// Normalized position added per frame after release, where a positive value moves toward 1; it
	/// is not decayed while gliding.
	/// </summary>
	float ScrollSpeed; 

	/// <summary>
	/// Most recent time-scaled horizontal finger deltas, which are summed on release.
	/// </summary>
	List<float> scroll_Positions = new List<float> ();
	float touchstart_x;

	bool isPush_pageUp = false;
	bool isPush_pageDown = false;
	bool goto_default = false;

	[SerializeField] NiwasakiMenu MenuScript;
	[SerializeField] Zukan ZukanScript;
	[SerializeField] Album AlbumScript;
	[SerializeField] GameObject MenuZukanObj;
	[SerializeField] GameObject MenuAlbumObj;

	/// <summary>
	/// Page number UpdatePage currently shows: 1 for the next page, -1 for the previous and 0 for
	/// the current.
	/// </summary>
	int pagePlus;

	void Update() {
		checkTouch ();
	}

	/// <summary>
	/// Animates toward the next page, unless the view already leans left of centre past ScrollMin,
	/// in which case it returns to 0.5 first. With no active view the position counts as centred.
	/// </summary>
	public void pageUp() {
		float scrollPosX = 0.5f;

		if (ZukanScript.DetailObj.activeSelf)
			scrollPosX = ZukanScript.DetailsParentScrollRect.horizontalNormalizedPosition;
		else if(MenuZukanObj.activeSelf)
			scrollPosX = ZukanScript.PagesParentScrollRect.horizontalNormalizedPosition;
		else if(MenuAlbumObj.activeSelf)
			scrollPosX = AlbumScript.PagesParentScrollRect.horizontalNormalizedPosition;


		// Clears earlier flags so that only one animation runs.
		cancel_PageUpDown ();

		if (scrollPosX < 0.5f - ScrollMin)
			goto_default = true;
		else
			isPush_pageUp = true;
	}
	/// <summary>
	/// Mirror of pageUp: animates toward 0, or back to centre when the view leans right.
	/// </summary>
	public void pageDown() {
		float scrollPosX = 0.5f;

		if (ZukanScript.DetailObj.activeSelf)
			scrollPosX = ZukanScript.DetailsParentScrollRect.horizontalNormalizedPosition;
		else if(MenuZukanObj.activeSelf)
			scrollPosX = ZukanScript.PagesParentScrollRect.horizontalNormalizedPosition;
		else if(MenuAlbumObj.activeSelf)
			scrollPosX = AlbumScript.PagesParentScrollRect.horizontalNormalizedPosition;


		cancel_PageUpDown ();

		if (scrollPosX > 0.5f + ScrollMin)
			goto_default = true;
		else
			isPush_pageDown = true;
	}

	/// <summary>
	/// When no animation runs, rebases the touch start on the current finger and zeroes ScrollSpeed
	/// so a stale glide cannot resume.
	/// </summary>
	public bool get_isPageUpDown() {
		if (isPush_pageUp) return true;
		if (isPush_pageDown) return true;
		if (goto_default) return true;

		if (Input.touchCount > 0)
			touchstart_x = Input.GetTouch (0).position.x;
		ScrollSpeed = 0;
		isPageSet = true;

		return false;
	}

	/// <summary>
	/// Checks the active view's ScrollRect; the detail view is checked before the page lists.
	/// </summary>
	bool isscrolling() {
		if(ZukanScript.DetailObj.activeSelf)
			return ZukanScript.DetailsParentScrollRect.get_isScroll();
		else if(MenuZukanObj.activeSelf)
			return ZukanScript.PagesParentScrollRect.get_isScroll();
		else if(MenuAlbumObj.activeSelf)
			return AlbumScript.PagesParentScrollRect.get_isScroll();

		return false;
	}
	public void cancel_PageUpDown() {
		isPush_pageUp = false;
		isPush_pageDown = false;
		goto_default = false;
	}

	void checkTouch() {
		// Scrolling reported by the ScrollRect overrides any button animation.
		if (isscrolling ()) cancel_PageUpDown ();

		// While an animation runs, touch input is ignored for this frame.
		if (isPush_pageUp || isPush_pageDown || goto_default) {
			scroll_plus_PageUpDown ();
			UpdatePage ();
			return;
		}


		if (Input.touchCount > 0) {
			Touch touch = Input.GetTouch (0);

			switch (touch.phase) {
				case TouchPhase.Began:
					touchstart_x = touch.position.x;
					ScrollSpeed = 0;
					scroll_Positions = new List<float>();
					break;

				case TouchPhase.Moved:
				case TouchPhase.Stationary:
					const int scroll_history_max = 10;

					// The delta is positive when the finger moves left. It is scaled by deltaTime
					// capped at Data.Min_deltaTime, so a long frame cannot inflate the sample.
					scroll_Positions.Add( Mathf.Min(Time.deltaTime, Data.Min_deltaTime) * (touchstart_x - touch.position.x) );
					touchstart_x = touch.position.x;
	
					// Keeps only the last ten samples, so the release speed reflects recent
					// motion.
					if (scroll_Positions.Count > scroll_history_max) scroll_Positions.RemoveAt (0);
					break;

				case TouchPhase.Ended:
					scroll_Positions.Add( Mathf.Min(Time.deltaTime, Data.Min_deltaTime) * (touchstart_x - touch.position.x) );
					touchstart_x = touch.position.x;
	
					if (scroll_Positions.Count > scroll_history_max) scroll_Positions.RemoveAt (0);

					float scroll_sum = 0;

					foreach (float scroll_Position in scroll_Positions)
						scroll_sum += scroll_Position;

					// Example: samples summing to 2 on a 1000-pixel-wide screen give 2 * 3.6 /
					// 1000 = 0.0072 per frame.
					ScrollSpeed = scroll_sum * ScrollSpeed_k / Screen.width; 
					break;
			}
		} else {
			scroll_plus_caseNoTouch ();
		}

		UpdatePage ();
	}

	/// <summary>
	/// Moves the active view one frame toward its resting point, and commits a page change once the
	/// position sits at an end; it does nothing with one page or fewer. With NoScroll true, only
	/// the end commit runs.
	/// </summary>
	void scroll_plus_caseNoTouch( bool NoScroll = false ) {
		float scrollPosX = 0;
		float scrollSpeedShowing = ScrollSpeed;
		int dataLength = 0;
		int page_now = 0;
		bool NextPage_t = false;
		int mode = 0; //1:detail, 2:zukan, 3:album

		if (ZukanScript.DetailObj.activeSelf) {
			scrollPosX = ZukanScript.DetailsParentScrollRect.horizontalNormalizedPosition;
			dataLength = ZukanScript.ShowingZukanData.Length;
			page_now = ZukanScript.detail_showingNum;
			mode = 1;
			
		} else if (MenuZukanObj.activeSelf) {
			scrollPosX = ZukanScript.PagesParentScrollRect.horizontalNormalizedPosition;
			dataLength = ZukanScript.page_max;
			page_now = ZukanScript.page_now;
			mode = 2;

		} else if (MenuAlbumObj.activeSelf) {
			scrollPosX = AlbumScript.PagesParentScrollRect.horizontalNormalizedPosition;
			dataLength = AlbumScript.page_max;
			page_now = AlbumScript.page_now;
			mode = 3;

		} else
			return;


		if (dataLength > 1) {
			// This end test runs on a later frame than the snap to 0 or 1, so the glide finishes
			// one frame before the page changes.
			if (scrollPosX >= 0.999f) {
				page_now++;
				NextPage_t = true;

			} else if (scrollPosX <= 0.001f) {
				page_now--;
				NextPage_t = true;

			} else if (NoScroll == false) {
				// Positive speed: past the right dead zone it continues to 1, just right of centre
				// it drifts back, across the left half it climbs to 0.5, and inside the left dead
				// zone it falls to 0. Each step is at least ScrollSpeedMin.
				if (ScrollSpeed > 0) {
					if (scrollPosX > 0.5f + ScrollMin) { // < >>
						scrollPosX += Mathf.Max (scrollSpeedShowing, ScrollSpeedMin);
						if (scrollPosX > 1 - ScrollSpeedMin)
							scrollPosX = 1;

					} else if (scrollPosX > 0.5f) { // >  ><
						scrollPosX += -ScrollSpeedMin;
						if (scrollPosX < 0.5f + ScrollSpeedMin)
							scrollPosX = 0.5f;

					} else if (scrollPosX > ScrollMin) { // <  <>
						scrollPosX += Mathf.Max (scrollSpeedShowing, ScrollSpeedMin);
						if (scrollPosX > 0.5f - ScrollSpeedMin)
							scrollPosX = 0.5f;

					} else { // <<
						scrollPosX += -ScrollSpeedMin;
						if (scrollPosX < ScrollSpeedMin)
							scrollPosX = 0;
					}

				} else {
					// Zero or negative speed mirrors this. Example: speed 0 at 0.3 steps -0.012
					// per frame until it snaps to 0, and the next call then goes back a page.
					if (scrollPosX > 1 - ScrollMin) { // <>  <
						scrollPosX += ScrollSpeedMin;
						if (scrollPosX > 1 - ScrollSpeedMin)
							scrollPosX = 1;

					} else if (scrollPosX > 0.5f) { // ><  >
						scrollPosX += Mathf.Min (scrollSpeedShowing, -ScrollSpeedMin);
						if (scrollPosX < 0.5f + ScrollSpeedMin)
							scrollPosX = 0.5f;

					} else if (scrollPosX > 0.5f - ScrollMin) { // <>  <
						scrollPosX += ScrollSpeedMin;
						if (scrollPosX > 0.5f - ScrollSpeedMin)
							scrollPosX = 0.5f;

					} else { // >>
						scrollPosX += Mathf.Min (scrollSpeedShowing, -ScrollSpeedMin);
						if (scrollPosX < ScrollSpeedMin)
							scrollPosX = 0;
					}
				}
			} else
				return;
		} else
			return;


		if (mode == 1) {
			if (NextPage_t) {
				// Plays the cursor sound only when the new index differs from the shown one modulo
				// the length.
				if (dataLength > 0 && (ZukanScript.detail_showingNum - page_now) % dataLength != 0)
					PlaySE (SoundControll.fName_kursor);

				// page_now can be one past either end here.
				ZukanScript.setDetail (page_now);
				// Reset so that UpdatePage previews again on the next approach to an end.
				pagePlus = 0;
			} else {
				ZukanScript.DetailsParentScrollRect.horizontalNormalizedPosition = scrollPosX;
			}

		} else if (mode == 2) {
			if (NextPage_t) {
				ZukanScript.setZukanPage (page_now);
				pagePlus = 0;
			} else {
				ZukanScript.PagesParentScrollRect.horizontalNormalizedPosition = scrollPosX;
			}
		
		} else if (mode == 3) {
			if (NextPage_t) {
				AlbumScript.openAlbumPage_Nextframe (page_now);
				pagePlus = 0;
			} else {
				AlbumScript.PagesParentScrollRect.horizontalNormalizedPosition = scrollPosX;
			}
		}
	}

	void PlaySE( string fName ) {
		SoundControll.PlaySE (fName, 3);
	}

	/// <summary>
	/// Advances a button animation by capped deltaTime * 3.6 * 0.5 per frame; a 0.0167 s frame
	/// moves 0.03, about 17 frames from 0.5 to 1. Reaching the target clears the flags, and
	/// scroll_plus_caseNoTouch then commits an end on a later frame.
	/// </summary>
	void scroll_plus_PageUpDown() {
		float scrollPosX = 0;
		int dataLength = 0;
		int page_now = 0;
		int mode = 0; //1:detail, 2:zukan, 3:album

		if (ZukanScript.DetailObj.activeSelf) {
			scrollPosX = ZukanScript.DetailsParentScrollRect.horizontalNormalizedPosition;
			dataLength = ZukanScript.ShowingZukanData.Length;
			page_now = ZukanScript.detail_showingNum;
			mode = 1;

		} else if (MenuZukanObj.activeSelf) {
			scrollPosX = ZukanScript.PagesParentScrollRect.horizontalNormalizedPosition;
			dataLength = ZukanScript.page_max;
			page_now = ZukanScript.page_now;
			mode = 2;

		} else if (MenuAlbumObj.activeSelf) {
			scrollPosX = AlbumScript.PagesParentScrollRect.horizontalNormalizedPosition;
			dataLength = AlbumScript.page_max;
			page_now = AlbumScript.page_now;
			mode = 3;

		} else
			return;

		if (dataLength > 1) {
			if (isPush_pageUp) {
				scrollPosX += Mathf.Min (Time.deltaTime, Data.Min_deltaTime) * ScrollSpeed_k * 0.5f;
				if (scrollPosX > 1) {
					scrollPosX = 1;
					cancel_PageUpDown ();
				}

			} else if (isPush_pageDown) {
				scrollPosX -= Mathf.Min (Time.deltaTime, Data.Min_deltaTime) * ScrollSpeed_k * 0.5f;
				if (scrollPosX < 0) {
					scrollPosX = 0;
					cancel_PageUpDown ();
				}

			} else if (goto_default) {
				if (scrollPosX < 0.5f) {
					scrollPosX += Mathf.Min (Time.deltaTime, Data.Min_deltaTime) * ScrollSpeed_k * 0.5f;
					if (scrollPosX > 0.5f) {
						scrollPosX = 0.5f;
						cancel_PageUpDown ();
					}
				} else {
					scrollPosX -= Mathf.Min (Time.deltaTime, Data.Min_deltaTime) * ScrollSpeed_k * 0.5f;
					if (scrollPosX < 0.5f) {
						scrollPosX = 0.5f;
						cancel_PageUpDown ();
					}
				}

			} else
				return;
		} else {
			// With one page or fewer there is nothing to animate, so the request is dropped.
			cancel_PageUpDown ();
			return;
		}

		if (mode == 1) {
			ZukanScript.DetailsParentScrollRect.horizontalNormalizedPosition = scrollPosX;
		} else if (mode == 2) {
			ZukanScript.PagesParentScrollRect.horizontalNormalizedPosition = scrollPosX;
		} else if (mode == 3) {
			AlbumScript.PagesParentScrollRect.horizontalNormalizedPosition = scrollPosX;
		}
	}
	/// <summary>
	/// Sets the page label for the Zukan or Album lists only. Near 1 it shows the next page, near 0
	/// the previous one, and back near centre the current one. pagePlus makes each switch play the
	/// sound once.
	/// </summary>
	void UpdatePage() {
		float scrollPosX = 0;

		int dataLength = 0;
		int page_now = 0;
		int mode = 0; //2:zukan, 3:album

		if (MenuZukanObj.activeSelf) {
			scrollPosX = ZukanScript.PagesParentScrollRect.horizontalNormalizedPosition;
			dataLength = ZukanScript.page_max;
			page_now = ZukanScript.page_now;
			mode = 2;

		} else if (MenuAlbumObj.activeSelf) {
			scrollPosX = AlbumScript.PagesParentScrollRect.horizontalNormalizedPosition;
			dataLength = AlbumScript.page_max;
			page_now = AlbumScript.page_now;
			mode = 3;

		} else
			return;

		//zukan
		if (mode == 2) {
			if (dataLength > 1) {
				if (scrollPosX > 1 - ScrollMin) {
					if (pagePlus != 1) {
						PlaySE (SoundControll.fName_kursor);
						pagePlus = 1;
						// Page numbers are 1-based and wrap: with 5 pages, page 5 previews page 1.
						ZukanScript.Update_pageText ((page_now % dataLength) + 1);
					}

				} else if (scrollPosX < ScrollMin) {
					if (pagePlus != -1) {
						PlaySE (SoundControll.fName_kursor);
						pagePlus = -1;
						// Adding dataLength keeps the modulo positive: page 1 of 5 gives (1 - 2 +
						// 5) % 5 + 1 = 5.
						ZukanScript.Update_pageText ((page_now - 2 + dataLength) % dataLength + 1);
					}

				} else if (pagePlus == 1) {
					// The preview appears past 0.99 but reverts only below 0.51, so small
					// movements do not flicker the label.
					if (scrollPosX < 0.5f + ScrollMin) {
						PlaySE (SoundControll.fName_kursor);
						pagePlus = 0;
						ZukanScript.Update_pageText (page_now);
					}
				} else if (pagePlus == -1) {
					if (scrollPosX > 0.5f - ScrollMin) {
						PlaySE (SoundControll.fName_kursor);
						pagePlus = 0;
						ZukanScript.Update_pageText (page_now);
					}
				}
			} else {
				// With a single page the label just shows the current page.
				ZukanScript.Update_pageText (page_now);
			}
		
		// album
		} else if (mode == 3) {
			if (dataLength > 1) {
				if (scrollPosX > 1 - ScrollMin) {
					if (pagePlus != 1) {
						PlaySE (SoundControll.fName_kursor);
						pagePlus = 1;
						// Uses the same formulas as the Zukan branch.
						AlbumScript.UpdateArrowAndPageText_byPageNum ((page_now % dataLength) + 1);
					}

				} else if (scrollPosX < ScrollMin) {
					if (pagePlus != -1) {
						PlaySE (SoundControll.fName_kursor);
						pagePlus = -1;
						AlbumScript.UpdateArrowAndPageText_byPageNum ((page_now - 2 + dataLength) % dataLength + 1);
					}

				} else if (pagePlus == 1) {
					if (scrollPosX < 0.5f + ScrollMin) {
						PlaySE (SoundControll.fName_kursor);
						pagePlus = 0;
						AlbumScript.UpdateArrowAndPageText_byPageNum (page_now);
					}
				} else if (pagePlus == -1) {
					if (scrollPosX > 0.5f - ScrollMin) {
						PlaySE (SoundControll.fName_kursor);
						pagePlus = 0;
						AlbumScript.UpdateArrowAndPageText_byPageNum (page_now);
					}
				}
			} else {
				AlbumScript.UpdateArrowAndPageText_byPageNum (page_now);
			}
		}

	}
}
