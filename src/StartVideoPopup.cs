/*
 * Plays one of two fullscreen videos inside a window and reports playback to analytics. An Init
 * method picks the URL, the tracking tag and the end callback, and sends the start event. Once the
 * window has faded in, the title music stops and the video plays, or, without network access, a
 * no-internet message is shown and animated instead. Ending the video or closing the window
 * restarts the title music, runs the callback and closes the window.
 */
using UnityEngine;

public class StartVideoPopup : AnimWindow {
	public delegate void Callback();
	public Callback m_Callback = null;

	public Animation m_PopupAnim;
	public UILabel m_PopupText;
	
#region Members
	private string m_URL;

	/// <summary>
	/// Sent with the start, midway and end events, and cleared once the end event has been sent.
	/// </summary>
	private string m_OmnitureTag				= string.Empty;
	private string m_FinnsIntro					= "http://media.example/videos/intro_1280x720.mp4";
	private string m_FinnsDream					= "http://media.example/videos/dream_1280x720.mp4";
#endregion
	
#region Init Methods
	public void InitDream1(Callback i_VideoEndCallback) {
		m_OmnitureTag = "prop31=finnsintro";
		Singleton<ADMSManager>.Instance.TrackEvent(EventIDs.VIDEO_GAMECENTER, m_OmnitureTag);
		m_URL = m_FinnsIntro;
		m_Callback = i_VideoEndCallback;
	}

	public void InitDream2(Callback i_VideoEndCallback) {
		m_OmnitureTag = "prop31=finnsdream";
		Singleton<ADMSManager>.Instance.TrackEvent(EventIDs.VIDEO_GAMECENTER, m_OmnitureTag);
		m_URL = m_FinnsDream;
		m_Callback = i_VideoEndCallback;
	}


	#region Video Callbacks
	/// <summary>
	/// Depends on an Init method having set m_URL before the fade-in finishes.
	/// </summary>
	public override void OnFadeInComplete() {
		base.OnFadeInComplete();
		
		Singleton<FabricManager>.Instance.StopMusic();
		
		// Check if we have access to the hostname of the server
		if(Singleton<ServerRequestManager>.Instance.IsNetAccessible) { 
			Singleton<MovieManager>.Instance.PlayFullscreen(m_URL, VideoDone);
		} else {
			m_PopupText.text = Singleton<LocalizationManager>.Instance.GetString("ID_NoInternet");
			m_PopupAnim.Play();
		}
	}
	
	private void VideoDone(MovieManager.PLAYBACK i_Playback, string i_Data) {

		// Only ENDED closes the window; HALF_REACHED just reports the midway event, and any other
		// playback state is ignored.
		if(i_Playback == MovieManager.PLAYBACK.ENDED) {
			Singleton<ADMSManager>.Instance.TrackEvent(EventIDs.VIDEO_END, m_OmnitureTag);
			m_OmnitureTag = string.Empty;
			CloseVideo(false);
		} else if (i_Playback == MovieManager.PLAYBACK.HALF_REACHED) {
			Singleton<ADMSManager>.Instance.TrackEvent(EventIDs.VIDEO_MIDWAY, m_OmnitureTag);
		}
	}
	
	private void CloseVideo(bool i_WithPopup) {
		Singleton<FabricManager>.Instance.PlayMusic(FabricManagerID.SoundEvent.mus_gfk_title, true);
		
		if(m_Callback != null) {
			m_Callback();
		}
		// The popup animation stays enabled only when the window is closed from the close button,
		// not when the video ends.
		m_PopupAnim.enabled = i_WithPopup;
		CloseWindow(false);
	}
	
	private void OnClick_CloseVideo() {
		CloseVideo(true);
	}
	
	/// <summary>
	/// Only stops playback and does not call CloseVideo itself; returning true marks the back press
	/// as handled.
	/// </summary>
	public override bool OnBackButton() {
		Singleton<MovieManager>.Instance.Stop();
		return true;
	}
	#endregion
#endregion
}
