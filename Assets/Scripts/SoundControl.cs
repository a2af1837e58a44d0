/*
 * Loads every sound clip once into a static table and plays them through a single shared
 * AudioSource. Initialize must run first: it builds the clip array in the order of its paths list
 * and adds the AudioSource to the given object. The public int fields are indexes into that array,
 * and Se, Voice and Bgm each play one clip at DEFAULT_VOLUME unless their enable flag is off.
 */
using System;
using UnityEngine;

public class SoundControl : MonoBehaviour {

  private static AudioSource audioSource;
  private static AudioClip[] audioClips;

  /// <summary>
  /// Each ID must match the position of its path in Initialize; reordering that list without
  /// updating these selects the wrong clip.
  /// </summary>
  public static int BGM_NORMAL =  0;
  public static int BGM_OB = 1;
  public static int LADY_CUPIN = 2;
  public static int LADY_HOLE_IN_ONE = 3;
  public static int LADY_NICE_SHOT = 4;
  public static int SE_BALL = 5;
  public static int SE_CUPIN = 6;
  public static int SE_HIT = 7;
  public static int SE_BTN_OVER = 8;
  public static int SE_SAX01 = 9;
  public static int SE_SAX02 = 10;
  public static int SE_SAX03 = 11;
  public static int SE_SAX04 = 12;
  public static int SE_SAX05 = 13;
  public static int SE_SAX06 = 14;
  public static int SE_SWING = 15;
  public static int SE_TRAIN = 16;
  public static int SE_HAI_1 = 17;
  public static int SE_HAI_2 = 18;
  public static int SE_HAI_3 = 19;
  /// <summary>
  /// VOICE_HITO_0 + n selects the voice of person n for n from 0 to 21, indexes 20..41.
  /// </summary>
  public static int VOICE_HITO_0 = 20;
  /// <summary>
  /// Equals 42, the first announcement; announcements 42..63 are ANNOUNCE_0 + 0..21.
  /// </summary>
  public static int ANNOUNCE_0 = VOICE_HITO_0 + 22;
  /// <summary>
  /// ANNOUNCE_0 + 22 = 64, so the three shot announcements are 64, 65 and 66, the last three paths.
  /// </summary>
  public static int ANNOUNCE_SHOT_1 = ANNOUNCE_0 + 22;
  public static int ANNOUNCE_SHOT_2 = ANNOUNCE_0 + 23;
  public static int ANNOUNCE_SHOT_3 = ANNOUNCE_0 + 24;

  /// <summary>
  /// Checked on each play call; turning one off stops new plays but not sounds already playing.
  /// </summary>
  public static bool enabledSe     = true;
  public static bool enabledVoice  = true;
  public static bool enabledBgm    = true;
  
  // サウンド初期化
  public static void Initialize(GameObject gameObject) {
    
    string pathBgm = "Sound/Bgm/";
    string pathSe = "Sound/Se/";
    string pathVoice = "Sound/Voice/";
    string pathAnnounce = "Sound/Announce/";

    // 使用するサウンド
    string[] paths = new string[] {
      pathBgm + "bgm",                  //  0
      pathBgm + "ob",                   //  1
      pathSe + "cupin01",               //  2
      pathSe + "holeinone01",           //  3
      pathSe + "niceshot01",            //  4
      pathSe + "se_ball01",             //  5
      pathSe + "se_cupin01",            //  6
      pathSe + "se_hit01",              //  7
      pathSe + "se_over01",             //  8
      pathSe + "se_sax01",              //  9
      pathSe + "se_sax02",              // 10
      pathSe + "se_sax03",              // 11
      pathSe + "se_sax04",              // 12
      pathSe + "se_sax05",              // 13
      pathSe + "se_sax06",              // 14
      pathSe + "se_swing01",            // 15
      pathSe + "se_train01",            // 16
      pathSe + "voice_hai1_01",         // 17
      pathSe + "voice_hai2_01",         // 18
      pathSe + "voice_hai3_01",         // 19
      pathVoice + "se_hito0_mikan",     // 20
      pathVoice + "se_hito1_tak",       // 21
      pathVoice + "se_hito2_tak",       // 22
      pathVoice + "se_hito3_tak",       // 23
      pathVoice + "se_hito4_mikan",     // 24
      pathVoice + "se_hito5_tak",       // 25
      pathVoice + "se_hito6_mikan",     // 26
      pathVoice + "se_hito7_msr",       // 27
      pathVoice + "se_hito8_msr",       // 28
      pathVoice + "se_hito9_msr",       // 29
      pathVoice + "se_hito10_msr",      // 30
      pathVoice + "se_hito11_tak",      // 31
      pathVoice + "se_hito12_tak",      // 32
      pathVoice + "se_hito13_msr",      // 33
      pathVoice + "se_hito14_tak",      // 34
      pathVoice + "se_hito15_msr",      // 35
      pathVoice + "se_hito16_tak",      // 36
      pathVoice + "se_hito17_msr",      // 37
      pathVoice + "se_hito18_msr",      // 38
      pathVoice + "se_hito19_msr",      // 39
      pathVoice + "se_hito20_tak",      // 40
      pathVoice + "se_hito21_msr",      // 41
      pathAnnounce + "ana_01",          // 42
      pathAnnounce + "ana_02",          // 43
      pathAnnounce + "ana_03",          // 44
      pathAnnounce + "ana_04",          // 45
      pathAnnounce + "ana_05",          // 46
      pathAnnounce + "ana_06",          // 47
      pathAnnounce + "ana_07",          // 48
      pathAnnounce + "ana_08",          // 49
      pathAnnounce + "ana_09",          // 50
      pathAnnounce + "ana_10",          // 51
      pathAnnounce + "ana_11",          // 52
      pathAnnounce + "ana_12",          // 53
      pathAnnounce + "ana_13",          // 54
      pathAnnounce + "ana_14",          // 55
      pathAnnounce + "ana_15",          // 56
      pathAnnounce + "ana_16",          // 57
      pathAnnounce + "ana_17",          // 58
      pathAnnounce + "ana_18",          // 59
      pathAnnounce + "ana_19",          // 60
      pathAnnounce + "ana_20",          // 61
      pathAnnounce + "ana_21",          // 62
      pathAnnounce + "ana_22",          // 63
      pathAnnounce + "shotAnnounce1_01",// 64
      pathAnnounce + "shotAnnounce2_01",// 65
      pathAnnounce + "shotAnnounce3_01",// 66
    };

    // Resources.Load returns null when no asset exists at a path, so a missing file leaves a null
    // slot at that index.
    audioClips = new AudioClip[paths.Length];
    for (int i = 0; i < audioClips.Length; i++) {
      audioClips[i] = Resources.Load(paths[i]) as AudioClip;
    }
    
    // Each call adds a new AudioSource and replaces the static reference.
    audioSource = gameObject.AddComponent<AudioSource>();
  }
  
  // AudioClip返却
  public static AudioClip getAudioClip(int clipID) {
    // No range check; an ID outside 0..66 throws IndexOutOfRangeException.
    return audioClips[clipID];
  }
  
  // SE
  public static void Se(int clipID) {
    if (enabledSe) {
      // PlayOneShot lets clips overlap on the one source, each at DEFAULT_VOLUME.
      audioSource.PlayOneShot(audioClips[clipID], DEFAULT_VOLUME);
    }
  }
  /// <summary>
  /// Static initializers run before any of these methods is called, so the field is set even though
  /// it is declared below Se.
  /// </summary>
  public static float DEFAULT_VOLUME = 0.2f;

  // アナウンス
  public static void Voice(int clipID) {
    if (enabledVoice) {
      audioSource.PlayOneShot(audioClips[clipID], DEFAULT_VOLUME);
    }
  }

  // BGM
  public static void Bgm(int clipID) {
    if (enabledBgm) {
      // Background music also goes through PlayOneShot, so it plays once per call rather than
      // looping.
      audioSource.PlayOneShot(audioClips[clipID], DEFAULT_VOLUME);
    }
  }

  // ボタンプレス
  public static void ButtonPress() {
    // Random.value is in 0..1 with 1 included, so the offset is wrapped to 0..5 and picks one of
    // SE_SAX01..SE_SAX06.
    int exciteNo = (int)(UnityEngine.Random.value * 6) % 6;
    Se(SE_SAX01 + exciteNo);
  }
}
