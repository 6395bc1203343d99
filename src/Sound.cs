/*
 * Plays one looping music track and up to four effects at once from a single object that survives
 * scene loads. GetInstance creates it on first use and its Awake adds every AudioSource; clips
 * come from Resources/Sound/ through a cache keyed by name, and each play puts its clip on the
 * chosen source and starts it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// サウンドクラス
/// BGM1つとSE4チャンネルを鳴らすよ
/// </summary>
public class Sound : MonoBehaviour {
	/// <summary>
	/// SEのチャンネル数だよ
	/// </summary>
	private const int SE_CHANNEL = 4;

	private AudioSource bgmSource;							// BGM用（ループ）
	/// <summary>
	/// PlaySE with a channel outside 0 to 3 throws IndexOutOfRangeException.
	/// </summary>
	private AudioSource[] seSource = new AudioSource[ SE_CHANNEL ];	// SE用
	private Dictionary<string, AudioClip> clipList = new Dictionary<string, AudioClip>();	// 一度読んだクリップ

	// シングルトン用インスタンス生成
	private static Sound _singleton = null;
	/// <summary>
	/// インスタンスが生成されているかどうかと、生成されていなかった場合の初期化
	/// </summary>
	public static Sound GetInstance() {
		if (_singleton == null) {
			GameObject obj = new GameObject( "Sound" );
			// AwakeでAudioSourceを用意するよ
			obj.AddComponent<Sound>();
		}
		return _singleton;
	}

	void Awake() {
		if (_singleton == null) {
			_singleton = this;
		} else if (_singleton != this) {
			Destroy(gameObject);
		}
		DontDestroyOnLoad(gameObject);

		bgmSource = gameObject.AddComponent<AudioSource>();
		bgmSource.loop = true;
		for( int i = 0; i < SE_CHANNEL; i ++ ) {
			seSource[ i ] = gameObject.AddComponent<AudioSource>();
		}
	}

	/// <summary>
	/// Resources/Sound/ からクリップを読むよ。一度読んだら使い回し
	/// </summary>
	private AudioClip _GetClip( string key ) {
		if( !clipList.ContainsKey( key ) ) {
			AudioClip clip = Resources.Load<AudioClip>( "Sound/" + key );
			// A missing clip is not cached, so every later call with that key loads and logs
			// again.
			if( clip == null ) {
				Debug.LogError( "サウンド " + key + " が見つからないよ！" );
				return null;
			}
			clipList.Add( key, clip );
		}
		return clipList[ key ];
	}

	/// <summary>
	/// BGMを鳴らすよ
	/// </summary>
	public static void PlayBGM( string key ) {
		GetInstance()._Play( GetInstance().bgmSource, key );
	}

	/// <summary>
	/// SEを鳴らすよ
	/// </summary>
	/// <param name="channel">チャンネル 0-3</param>
	public static void PlaySE( string key, int channel = 0 ) {
		GetInstance()._Play( GetInstance().seSource[ channel ], key );
	}

	private void _Play( AudioSource source, string key ) {
		AudioClip clip = _GetClip( key );
		if( clip == null ) {
			return;
		}
		// Swapping the clip and calling Play cuts whatever the source was playing: a second effect
		// on a busy channel stops the first, and PlayBGM with the current key restarts the music.
		source.clip = clip;
		source.Play();
	}
}
