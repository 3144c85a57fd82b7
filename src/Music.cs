using UnityEngine;

/// <summary>
/// Background music player that survives scene loads; one shared AudioSource is driven through
/// static methods.
/// </summary>
public class Music : MonoBehaviour
{
	public AudioClip[] music;
	static AudioClip[] musicSceneBack;
	static bool canPlayMusic=true;
	/// <summary>
	/// Static members refer to the most recent instance, and every static call is a no-op until
	/// Awake has run.
	/// </summary>
	static AudioSource Maudio=null;
	void Awake ()
	{
		DontDestroyOnLoad(gameObject);
		Maudio=GetComponent<AudioSource>();
		Maudio.loop=true;
	}
	void Start ()
	{
		// Scene clips are copied to a static field so LoadMusic(int) works from anywhere.
		musicSceneBack=music;
		CheckMusicState();
	}
	/// <summary>
	/// Polls the saved setting so that a change written elsewhere is applied to the volume.
	/// </summary>
	void FixedUpdate() {
		CheckMusicState();
	}
	#region Maudio操作
	/// <summary>
	/// 停止播放背景音乐
	/// </summary>
	public static void StopMusic(){
		if(Maudio)
		Maudio.Stop();
	}
	/// <summary>
	/// 暂停播放背景音乐
	/// </summary>
	public static void Pause(){
		if(Maudio)
			Maudio.Pause();
	}
	/// <summary>
	/// 继续播放背景音乐
	/// </summary>
	public static void Continue(){
		if(Maudio)
			Maudio.Play();
	}
	/// <summary>
	/// 播放背景音乐
	/// </summary>
	public static void Play(){
		if(Maudio)
		Maudio.PlayDelayed(2);  //调用延迟播放
	}
	/// <summary>
	/// 载入指定的背景音乐
	/// </summary>
	public static void LoadMusic(AudioClip a){
		if(Maudio)
		{
			Maudio.clip = a;
			Maudio.PlayDelayed(0.5f);//进入场景0.5秒后播放音乐
		}
	}
	/// <summary>
	/// 载入对应游戏场景的背景音乐
	/// </summary>
	/// <param name="sceneindex">游戏场景的序号.</param>
	public static void LoadMusic(int sceneindex){
		// Indexes past the clip list are ignored, and so is every call before Start has filled
		// musicSceneBack.
		if(musicSceneBack!=null && sceneindex<musicSceneBack.Length)
		if(Maudio)
		{
			Maudio.clip = musicSceneBack[sceneindex];
			Maudio.PlayDelayed(0.5f);//进入场景0.5秒后播放音乐
		}
	}
	/// <summary>
	/// Toggles by volume (1 or 0) instead of stopping, so playback position is kept, and saves the
	/// choice as "mopen" or "mclose".
	/// </summary>
	public static void MusicPlayOrStop()
	{
		if(!Maudio)
			return;
		canPlayMusic=!canPlayMusic;
		if(canPlayMusic){
			Maudio.volume=1;
			PlayerPrefs.SetString("musicOpen","mopen");
		}
		else{
			Maudio.volume=0;
			PlayerPrefs.SetString("musicOpen","mclose");
		}
	}
	
	void CheckMusicState()
	{
		// If the key is unset, neither branch runs and the current volume stays.
		if(PlayerPrefs.GetString("musicOpen")=="mclose")
		{
			if(Maudio.volume==1){
				Maudio.volume=0;
				canPlayMusic=false;
			}
		}
		else if(PlayerPrefs.GetString("musicOpen")=="mopen")
		{
			if(Maudio.volume==0){
				Maudio.volume=1;
				canPlayMusic=true;
			}
		}
	}
	
	public static bool isMaudioStateActive()
	{
		return canPlayMusic;
	}
	#endregion
}
