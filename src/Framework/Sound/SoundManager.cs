/*
 * Plays sound effects and one background track on AudioSource components that it adds to a root
 * GameObject, set through SetSoundRoot. Clips load from the sounds/ folder through
 * Game.GameSystem._resourceManager and are cached by key, so a path loads again only while its
 * cached clip is null. Effect sources form a pool: UnusedToUsed hands back any source that isn't
 * playing and adds a new one only when all are busy. The player switches IsOpenSound and
 * IsOpenMusic gate playback, and the pause, resume, stop and volume methods act on the pooled
 * sources and the music source.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Framework.Sound
{
    public class SoundManager : IClose, ISound, IApplicationFocus
    {
        /// <summary>
        /// Every effect source that UnusedToUsed has created; entries are reused, not removed,
        /// until StopAllSound destroys them all.
        /// </summary>
        protected List<AudioSource> usedSoundAudioSourceList;
        /// <summary>
        /// Clip cache keyed by the relative path, or by the lowercased SoundType name, and shared
        /// by effects and music.
        /// </summary>
        protected Dictionary<string, AudioClip> audioClipDict;

        /// <summary>
        /// Kept outside the effect pool, so UnusedToUsed and ChangeAllSoundVolume never touch it.
        /// </summary>
        protected AudioSource bgMusicAudio;

        protected GameObject soundRoot;

        /// <summary>
        /// Write-only. The play methods call AddComponent on this root, and their null check on it
        /// only logs.
        /// </summary>
        public GameObject SetSoundRoot
        {
            set { soundRoot = value; }
        }

        protected readonly string soundPath = "sounds/";

        public SoundManager()
        {
            Init();
        }

        private void Init()
        {
            usedSoundAudioSourceList = new List<AudioSource>();
            audioClipDict = new Dictionary<string, AudioClip>();
        }

        /// <summary>
        /// 播放音效
        /// </summary>
        /// <param name="path">音效路径相对路径sounds/之后的路径 "xx/xx"或"xx"</param>
        /// <param name="volume">音量</param>
        /// <param name="isLoop">是否循环</param>
        public void PlaySound(string path, float volume = 1f, bool isLoop = false)
        {
            // These checks only log; the method goes on whatever they find.
            if (soundRoot == null)
            {
                Debugger.Log("<color = red>SoundRoot=Null</color>");
            }

            if (string.IsNullOrEmpty(soundPath))
            {
                Debugger.Log("<color = red>soundPath=Null</color>");
            }

            if (string.IsNullOrEmpty(path))
            {
                Debugger.Log("<color = red>path=Null</color>");
            }

            // With effects switched off the call ends before any load, so nothing is cached or
            // played.
            if (!Game.GameSystem._PlayerManager.IsOpenSound)
            {
                return;
            }

            // First request for a path loads the clip; later requests reuse the cached one once
            // it has loaded.
            if (!audioClipDict.ContainsKey(path) || audioClipDict[path] == null)
            {
                var clip = Game.GameSystem._resourceManager.LoadAsset<AudioClip>(string.Format(soundPath + path));

                audioClipDict[path] = clip;
            }

            // A reused source keeps its old settings, so volume, loop and pitch are all reset
            // below; pitch goes back to 1 in case the SoundType overload changed it.
            var audio = UnusedToUsed();

            audio.clip = audioClipDict[path];

            audio.volume = volume;
            audio.loop = isLoop;
            audio.pitch = 1f;

            audio.Play();
        }

        /// <summary>
        /// 重写播放音效
        /// </summary>
        public void PlaySound(Game.SoundType type, float volume = 1f,bool isLoop=false,float pitch= 1f)
        {
            if (soundRoot == null)
            {
                Debugger.Log("<color = red>SoundRoot=Null</color>");
            }

            if (string.IsNullOrEmpty(soundPath))
            {
                Debugger.Log("<color = red>soundPath=Null</color>");
            }

            if (!Game.GameSystem._PlayerManager.IsOpenSound)
            {
                return;
            }

            // The enum name becomes the path: SoundType.SyntheticBg gives the key "syntheticbg"
            // and loads "sounds/syntheticbg", the same cache entry that PlaySound("syntheticbg")
            // would use.
            var resPath = type.ToString().ToLower();

            if (!audioClipDict.ContainsKey(resPath) || audioClipDict[resPath] == null)
            {
                var clip = Game.GameSystem._resourceManager.LoadAsset<AudioClip>(string.Format(soundPath + resPath));

                audioClipDict[resPath] = clip;
            }

            var audio = UnusedToUsed();

            audio.clip = audioClipDict[resPath];

            audio.volume = volume;
            audio.loop = isLoop;
            audio.pitch = pitch;
            audio.Play();
            Debugger.Log("===Pitch:" + pitch);
        }


        /// <summary>
        /// 播放背景音乐
        /// </summary>
        /// <param name="path">音效路径相对路径sounds/之后的路径 "xx/xx"或"xx"</param>
        /// <param name="volume">音量</param>
        /// <param name="isLoop">是否循环</param>
        public void PlayBgMusic(string path, float volume = 1f, bool isLoop = false)
        {
            if (soundRoot == null)
            {
                Debugger.Log("<color = red>SoundRoot=Null</color>");
            }

            if (string.IsNullOrEmpty(soundPath))
            {
                Debugger.Log("<color = red>soundPath=Null</color>");
            }

            if (string.IsNullOrEmpty(path))
            {
                Debugger.Log("<color = red>path=Null</color>");
            }

            // The music source is created before the music switch is checked, so it exists even
            // while music is off and the volume, pause and stop methods can reach it.
            if (bgMusicAudio == null)
            {
                bgMusicAudio = soundRoot.AddComponent<AudioSource>();
            }

            if (!Game.GameSystem._PlayerManager.IsOpenMusic)
            {
                return;
            }
                
            if (!audioClipDict.ContainsKey(path) || audioClipDict[path] == null)
            {
                var clip = Game.GameSystem._resourceManager.LoadAsset<AudioClip>(string.Format(soundPath + path));
                audioClipDict[path] = clip;
            }

            // A new clip on the single music source replaces whatever track was on it.
            bgMusicAudio.clip = audioClipDict[path];
            bgMusicAudio.volume = volume;
            bgMusicAudio.loop = isLoop;
            bgMusicAudio.Play();
        }

        /// <summary>
        /// 修改音效音量
        /// </summary>
        public void ChangeAllSoundVolume(float volume)
        {
            // Only sources already in the pool change; the next PlaySound sets its own volume
            // argument on the source it gets.
            foreach (AudioSource t in usedSoundAudioSourceList)
            {
                t.volume = volume;
            }
        }

        /// <summary>
        /// 修改背景音乐音量
        /// </summary>
        public void ChangeBgMusicVolume(float volume)
        {
            if (bgMusicAudio != null)
                bgMusicAudio.volume = volume;
        }

        /// <summary>
        /// 暂停音乐
        /// </summary>
        public void PauseAllSound()
        {
            foreach (AudioSource t in usedSoundAudioSourceList)
                t.Pause();
            if (bgMusicAudio != null)
                bgMusicAudio.Pause();
        }

        /// <summary>
        /// 播放音乐
        /// </summary>
        public void PlayAllSound()
        {
            // UnPause resumes only what PauseAllSound paused; finished or stopped sources stay
            // silent.
            foreach (AudioSource t in usedSoundAudioSourceList)
                t.UnPause();
            if (bgMusicAudio != null)
                bgMusicAudio.UnPause();
        }

        /// <summary>
        /// 停止音乐
        /// </summary>
        public void StopAllSound()
        {
            foreach (AudioSource t in usedSoundAudioSourceList)
            {
                t.Stop();
                // Destroy removes the AudioSource component from the root, not the GameObject. The
                // music source below is only stopped and is kept.
                Object.Destroy(t);
            }
            if (bgMusicAudio != null)
                bgMusicAudio.Stop();
            // The sources are destroyed with the list cleared, so later effects add new
            // AudioSource components in their place.
            usedSoundAudioSourceList.Clear();
        }

        public void StopBGMusic()
        {
            if (bgMusicAudio != null)
                bgMusicAudio.Stop();
        }

        public override void OnClose()
        {
        }

        public void OnApplicationFocus(bool focus)
        {
        }

        /// <summary>
        /// Returns the first pooled source whose isPlaying is false. Unity reports a paused source
        /// as not playing, so after PauseAllSound a new effect can take over a paused one.
        /// </summary>
        private AudioSource UnusedToUsed()
        {
            foreach (AudioSource t in usedSoundAudioSourceList)
            {
                if (!t.isPlaying)
                {
                    return t;
                }
            }

            // All pooled sources are busy, so the pool grows by one; it shrinks only through
            // StopAllSound.
            var audio = soundRoot.AddComponent<AudioSource>();
            usedSoundAudioSourceList.Add(audio);
            return audio;
        }
    }
}
