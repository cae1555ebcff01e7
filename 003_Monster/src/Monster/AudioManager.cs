/*
 * Plays background music on one long-lived AudioSource and one-shot sound effects on throwaway
 * GameObjects, and loads the saved volume and settings flags. Sound ids go through the sound
 * config to get a clip path under "Audios/", then ResManager loads the clip and a callback plays
 * it. init must run before any music call, because it creates BgSource. The per-frame update call
 * clears a set of played ids every INTERVAL_FRAME frames. This limits each E_SoundId to one start
 * per window when it is played through playSound(E_SoundId).
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FrameWork;

namespace Monster
{
	/// <summary>
	/// 音效管理器
	/// </summary>
	public class AudioManager : Singleton<AudioManager>
	{
		/// <summary>
		/// Frame length of the duplicate-sound window. With 3, update clears _playFlags on every
		/// third call, so a given E_SoundId can start at most once per three frames.
		/// </summary>
		public const int INTERVAL_FRAME = 3; //每间隔3帧播放同一个声音

		/// <summary>
		/// Counts update calls. The reset inside update keeps it in the range 0 to 2.
		/// </summary>
		private int _frameCounter;
		/// <summary>
		/// Holds the E_SoundId values already started in the current window. Only the enum overload
		/// of playSound reads or fills it. The int and string overloads bypass it.
		/// </summary>
		private Dictionary<E_SoundId, bool> _playFlags = new Dictionary<E_SoundId, bool>(); //防止声音爆炸

		//音效资源控制组件
		public AudioSource BgSource{ get; set; }

		//当前音乐播放音量
		public float audioVolume = 1.0f;

		//当前歌曲播放音量
		public float musicVolume = 1.0f;

		/// <summary>
		/// 初始化
		/// </summary>
		public void init(GameObject go)
		{
			// With no target object the method returns early, and BgSource stays unset. Later
			// playMusic, ctrlVolume or pauseSound calls would then have no source.
			if(go == null)
			{
				Debug.LogError("添加AudioSource的GameObject为空");
				return;
			}

			//建立音源
			BgSource = go.addCmpt<AudioSource>();

			//载入配置值(音量)
			musicVolume = PlayerPrefs.GetFloat("music", 1);
			// Both volumes default to 1 (full) when no value was saved.
			audioVolume = PlayerPrefs.GetFloat("sound", 1);
			
			
			// A stored value below 0.1 counts as switched off. Battery and shadow default to 1, so
			// they start on, but shake defaults to 0, so offShake is true until a value of 0.1 or
			// more is saved.
			SettingCtrl.Self.offBattery = PlayerPrefs.GetFloat("battery", 1) < 0.1f;
			SettingCtrl.Self.offShadow = PlayerPrefs.GetFloat("shadow", 1) < 0.1f;
			SettingCtrl.Self.offShake = PlayerPrefs.GetFloat("shake", 0) < 0.1f; 
		}

		/// <summary>
		/// 帧调用
		/// </summary>
		public void update()
		{
			// Because the counter is reset to 0 on reaching INTERVAL_FRAME, this condition holds
			// on every call. The effect is a clear on frames 3, 6, 9, and so on.
			if(_frameCounter < INTERVAL_FRAME)
			{
				_frameCounter++;
				if(_frameCounter >= INTERVAL_FRAME)
				{
					_frameCounter = 0;
					_playFlags.Clear();
				}
			}
		}

		/// <summary>
		/// 播放点击音效
		/// </summary>
		public void playClickSound()
		{
			playSound(E_SoundId.btn_click);
		}

        /// <summary>
        /// 播放音乐
        /// </summary>
        public void playMusic(E_SoundId soundId, bool isLoop = true)
		{

			// Loading is asynchronous, so the clip, volume and loop flag are applied only when the
			// callback runs. BgSource is reused, so any playing track is replaced.
			ResManager.Self.loadAudio(getPath((int)soundId), delegate (AudioClip clip)
			{
				BgSource.clip = clip;
				BgSource.Play();
				BgSource.volume = musicVolume;
				BgSource.loop = isLoop;
			});
		}

		/// <summary>
		/// Opening one of the six listed UIs (isClose false) ducks the music to 65% of musicVolume,
		/// for example 0.8 × 0.65 = 0.52. Closing one restores musicVolume. Any other name leaves
		/// the volume unchanged.
		/// </summary>
		public void ctrlVolume(string uiName, bool isClose = false)
		{
			if (uiName == "Fruit1Green" || uiName == "God1Green" || uiName == "MagicTree"
			         || uiName == "HonorFruit" || uiName == "HonorGod" || uiName == "YaochiShengyan")
			{
				if (isClose)
				{
					BgSource.volume = musicVolume;
				}
				else
				{
					BgSource.volume = musicVolume * 0.65f;
				}
			}
		}

		/// <summary>
		/// 停止音效
		/// </summary>
		public void stopMusic()				
		{
			// Guarded against a missing source, unlike pauseSound, which calls BgSource directly.
			if (BgSource)
			{
				BgSource.Stop();
			}
		}

		/// <summary>
		/// 暂停音效
		/// </summary>
		public void pauseSound(bool isPause)
		{
			if(isPause)
			{
				BgSource.Pause();
			}
			else
			{
				BgSource.Play();
			}
		}

        /// <summary>
        /// 播放音效
        /// </summary>
        public void playSound(E_SoundId soundId)
        {
            // A second request for the same id within the current window is dropped, until update
            // clears the flags.
            if (_playFlags.ContainsKey(soundId)) { return; }
            _playFlags.Add(soundId, true);

            ResManager.Self.loadAudio(getPath((int)soundId), delegate (AudioClip clip)
            {
                playAudio(clip, Vector3.zero, audioVolume, 1, false);
            });
        }
        /// <summary>
        /// Unlike the enum overload, this one skips the _playFlags check, so repeated calls in the
        /// same frame all play.
        /// </summary>
        public void playSound(int soundId)
        {
            ResManager.Self.loadAudio(getPath(soundId), delegate (AudioClip clip)
            {
                playAudio(clip, Vector3.zero, audioVolume, 1, false);
            });
        }
        /// <summary>
        /// 0 and 1 map to fixed sounds. Any other value is taken as a hero id, and every sound
        /// setting with that hero_id and sound_type 2 is played. Several matches play together, and
        /// no match plays nothing.
        /// </summary>
        public void playAttackAudio(int bulletType)
        {
            switch (bulletType)
            {
                case 0://hero 
                    Singleton<AudioManager>.Self.playSound(E_SoundId.chongwuzidan);
                    break;
                case 1://monster
                    Singleton<AudioManager>.Self.playSound(E_SoundId.monster_attack);
                    break;
                default:
                    int heroid = bulletType;
                    foreach (var item in AppSettings.GameConfigSoundSettings.GetAll())
                    {
                        if (heroid == item.hero_id && item.sound_type == 2)
                        {
                            Singleton<AudioManager>.Self.playSound(item.content);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Takes a raw config content string rather than an id and adds the same "Audios/" prefix
        /// that getPath uses.
        /// </summary>
        private void playSound(string path)
        {
            path = "Audios/" + path;
            ResManager.Self.loadAudio(path, delegate (AudioClip clip)
            {
                playAudio(clip, Vector3.zero, audioVolume, 1, false);
            });
        }

        /// <summary>
        /// Each call builds its own GameObject and AudioSource, so effects can overlap. A
        /// non-looping instance is destroyed after clip.length seconds, which is when it finishes
        /// at pitch 1.
        /// </summary>
        private void playAudio(AudioClip clip, Vector3 point, float volume, float pitch, bool loop)
        {
            if (clip == null) { return; }

            GameObject inst = new GameObject(String.Empty + clip.name);
            inst.transform.position = point;

            AudioSource source = inst.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.pitch = pitch;
            source.loop = loop;
            source.Play();

            if (!loop) { MonoBehaviour.Destroy(inst, clip.length); }
        }

        /// <summary>
        /// Looks the id up in the sound config. For content "btn" the result is "Audios/btn". An
        /// unknown id logs an error and yields an empty path.
        /// </summary>
        private string getPath(int soundId)
        {
            var setting = AppSettings.GameConfigSoundSettings.Get((int)soundId);
            if (setting == null) { Debug.LogError("获取音频配置文件ID：" + soundId + " 错误"); return String.Empty; }

            return "Audios/" + setting.content;
        }
    }

}
