/*
 * Scene component that plays music and sound effects through two AudioSources assigned in the
 * inspector, one for BGM and one for SE. Awake publishes the component in the static Instance.
 * Start loads every sound-effect clip from Resources once and keeps it in seAudioClips. Music is
 * instead loaded when requested, and the game theme is picked at random from five tracks.
 * PreloadBGM lets a caller load music ahead of time and later hand the clip to PlayBGM(AudioClip).
 */
using UnityEngine;
using System;

namespace LanveBex {
    public class AudioManager : MonoBehaviour {

		/// <summary>
		/// Set in Awake; a later AudioManager overwrites it, and nothing clears it when this object
		/// is destroyed.
		/// </summary>
		public static AudioManager Instance;

        public enum BGM {
            Menu,
            Game,
            Bonus
        }
        public enum SE {
            Success,
            Fail,
			GetItem,
            Jump,
            Select,
			Start,
			Hit,
			Warp
        }
        /// <summary>
        /// Serializable so the inspector can assign both sources; an unassigned source causes a
        /// null reference on the first play or volume call.
        /// </summary>
        [System.Serializable]
        private class AudioSources {
            [SerializeField]
            public AudioSource BGM;
            [SerializeField]
            public AudioSource SE;
        }
        [SerializeField]
        private AudioSources audioSources;
        /// <summary>
        /// Not serialized; every field stays null until Start fills it.
        /// </summary>
        class AudioClips {
            public AudioClip SESuccess;
            public AudioClip SEFail;
			public AudioClip SEGetItem;
            public AudioClip SEJump;
			public AudioClip SESelect;
			public AudioClip SEStart;
			public AudioClip SEHit;
			public AudioClip SEWarp;
        }
        private AudioClips seAudioClips = new AudioClips();

        //BGMのファイル名リスト
        static readonly string[] BGMGames = {
            "Sounds/BGM/Normal1",
            "Sounds/BGM/Normal2",
            "Sounds/BGM/Normal3",
            "Sounds/BGM/Normal4",
            "Sounds/BGM/Normal5",
        };

		/// <summary>
		/// Awake runs before any Start in the scene, so other components can read Instance from
		/// their own Start.
		/// </summary>
		void Awake(){
			Instance = this;
		}

        // Use this for initialization
        void Start() {
			//AudioClipは毎回ロードすると重いので、ここでロードしてキャッシュしておく
            this.seAudioClips.SESuccess = Resources.Load<AudioClip> ("Sounds/SE/Success");
            this.seAudioClips.SEFail = Resources.Load<AudioClip> ("Sounds/SE/Fail");
			this.seAudioClips.SEGetItem = Resources.Load<AudioClip> ("Sounds/SE/GetItem");
            this.seAudioClips.SEJump = Resources.Load<AudioClip> ("Sounds/SE/Jump");
			this.seAudioClips.SESelect = Resources.Load<AudioClip> ("Sounds/SE/Select");
			this.seAudioClips.SEStart = Resources.Load<AudioClip> ("Sounds/SE/Start");
			this.seAudioClips.SEHit = Resources.Load<AudioClip> ("Sounds/SE/Hit");
			// Resources.Load returns null for a path with no asset; PlaySE would then assign a
			// null clip for that effect.
			this.seAudioClips.SEWarp = Resources.Load<AudioClip> ("Sounds/SE/Warp");
        }

        // Update is called once per frame
        void Update() {

        }
        /// <summary>
        /// Loads the clip synchronously on every call and restarts the BGM source. An enum value
        /// outside the three cases keeps the current clip and replays it.
        /// </summary>
        public void PlayBGM(BGM bgm) {
            switch (bgm) {
            case BGM.Game:
                // Integer Random.Range excludes the max, so trackIndex is 0 to 4 for five tracks;
                // game BGM is loaded from Resources on every call, unlike the cached SE clips.
                int trackIndex = UnityEngine.Random.Range(0, BGMGames.Length);
                this.audioSources.BGM.clip = Resources.Load<AudioClip> (BGMGames[trackIndex]);
                break;
            case BGM.Menu:
				this.audioSources.BGM.clip = Resources.Load<AudioClip> ("Sounds/BGM/Menu");
                break;
            case BGM.Bonus:
				 this.audioSources.BGM.clip = Resources.Load<AudioClip> ("Sounds/BGM/Bonus");
                break;
            }
            this.audioSources.BGM.Play();
        }

        ///引数のclipをAudioSourceにセットして再生する
        public void PlayBGM(AudioClip clip){
            // Plays the given clip directly with no Resources lookup; this is the counterpart of
            // PreloadBGM.
            this.audioSources.BGM.clip = clip;
            this.audioSources.BGM.Play();
        }

        /// <summary>
        /// ディスク上からロードしてAudioClipを返す
        /// </summary>
        /// <param name="bgm">ロードしたいBGM</param>
        public AudioClip PreloadBGM(BGM bgm){
            // Makes the same choice as PlayBGM, including a fresh random game track. The preloaded
            // track can therefore differ from the one PlayBGM(BGM.Game) would pick.
            AudioClip bgmClip = null;
            switch (bgm) {
            case BGM.Game:
                int trackIndex = UnityEngine.Random.Range(0, BGMGames.Length);
                bgmClip = Resources.Load<AudioClip> (BGMGames[trackIndex]);
                break;
            case BGM.Menu:
				bgmClip = Resources.Load<AudioClip> ("Sounds/BGM/Menu");
                break;
            case BGM.Bonus:
				bgmClip = Resources.Load<AudioClip> ("Sounds/BGM/Bonus");
                break;
            }
            // LoadAudioData loads the sample data now rather than at first play. A null clip from
            // a missing path is returned as is.
            if (bgmClip != null) {
                bgmClip.LoadAudioData();
            }
            return bgmClip;
        }

        public void PauseBGM() {
            this.audioSources.BGM.Pause();
        }

        public void ResumeBGM() {
            // Calls Play on the current BGM clip without changing it.
            this.audioSources.BGM.Play();
        }

        /// <summary>
        /// One SE source serves all effects, so assigning a new clip and calling Play cuts off any
        /// effect still sounding.
        /// </summary>
        public void PlaySE(SE se) {
            switch (se) {
            case SE.Success:
                    this.audioSources.SE.clip = this.seAudioClips.SESuccess;
                break;
            case SE.Fail:
				this.audioSources.SE.clip = this.seAudioClips.SEFail;
                break;
			case SE.Jump:
				this.audioSources.SE.clip = this.seAudioClips.SEJump;
				break;
			case SE.GetItem:
				this.audioSources.SE.clip = this.seAudioClips.SEGetItem;
				break;
			case SE.Select:
				this.audioSources.SE.clip = this.seAudioClips.SESelect;
				break;
			case SE.Start:
				this.audioSources.SE.clip = this.seAudioClips.SEStart;
				break;
			case SE.Hit:
				this.audioSources.SE.clip = this.seAudioClips.SEHit;
				break;
			case SE.Warp:
				this.audioSources.SE.clip = this.seAudioClips.SEWarp;
				break;
            }
            this.audioSources.SE.Play();
        }

        public void StopBGM()
        {
            this.audioSources.BGM.Stop();
        }

		/// <summary>
		/// Both sources get the same level; AudioSource volume is limited to the range 0 to 1.
		/// </summary>
		public void SetVolume(float volume){
			this.audioSources.BGM.volume = volume;
            this.audioSources.SE.volume = volume;
		}

		/// <summary>
		/// Returns the clip last set on the BGM source, which is null before any music has been
		/// assigned.
		/// </summary>
		public AudioClip GetBGMClip() {
			return this.audioSources.BGM.clip;
		}
    }
}
