/*
 * Keeps one set of audio sources alive across scene loads and exposes them through static fields.
 * In Awake, each static slot is filled from its inspector field only when it is empty or its
 * object was destroyed, and that source is marked DontDestroyOnLoad. A copy of this component in a
 * later scene therefore keeps the first sources. Saved mute settings are then applied, and the
 * soundtrack is loaded from Resources into Music and started. Settings writes the same MuteSound
 * and MuteMusic keys that are read here.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

    /// <summary>
    /// Sources assigned in the inspector; they are copied into the statics below only when a slot
    /// is empty.
    /// </summary>
    public AudioSource DeathSound,
                       CoinSound, 
                       JumpSound1, 
                       JumpSound2, 
                       JumpSound3,
                       LoseSound,
                       ClickSound,
                       TeleportSound,
                       TrampSound,
                       VictorySound,
                       DoorSound,
                       ArrowSound,
                       IceFall1Sound,
                       IceFall2Sound,
                       IceFall3Sound,
                       BoxHitSound,
                       DrowningSound,
                       OuchSound,
                       GetMusic;
    
    /// <summary>
    /// Shared handles that other scripts use, for example Settings mutes them and Teleport plays
    /// Teleport; they outlive the scene that filled them.
    /// </summary>
    public static AudioSource Jump1, 
                              Jump2, 
                              Jump3, 
                              Click, 
                              Coin, 
                              Death, 
                              Lose, 
                              Teleport, 
                              Tramp, 
                              Victory, 
                              Door, 
                              Arrow, 
                              IceFall1, 
                              IceFall2, 
                              IceFall3, 
                              BoxHit,
							  Music, 
                              Drowning,
                              Ouch;

    void Awake()
    {
        // Unity's bool check treats a destroyed object as false, so a slot is refilled both when
        // it is null and when its source was destroyed. DontDestroyOnLoad on a component keeps its
        // whole GameObject, which has to be a root object.
        if (!Jump1){
            Jump1 = JumpSound1;
            DontDestroyOnLoad(Jump1);
        }
        if (!Jump2){
            Jump2 = JumpSound2;
            DontDestroyOnLoad(Jump2);
        }
        if (!Jump3){
            Jump3 = JumpSound3;
            DontDestroyOnLoad(Jump3);
        }
        if (!Click){
            Click = ClickSound;
            DontDestroyOnLoad(Click);
        }
        if (!Coin){
            Coin = CoinSound;
            DontDestroyOnLoad(Coin);
        }
        if (!Death){
            Death = DeathSound;
            DontDestroyOnLoad(Death);
        }
        if (!Lose){
            Lose = LoseSound;
            DontDestroyOnLoad(Lose);
        }
        if (!Teleport){
            Teleport = TeleportSound;
            DontDestroyOnLoad(Teleport);
        }
        if (!Tramp){
            Tramp = TrampSound;
            DontDestroyOnLoad(Tramp);
        }
        if (!Victory){
            Victory = VictorySound;
            DontDestroyOnLoad(Victory);
        }
        if (!Door){
            Door = DoorSound;
            DontDestroyOnLoad(Door);
        }
        if (!Arrow){
            Arrow = ArrowSound;
            DontDestroyOnLoad(Arrow);
        }
        if (!IceFall1){
            IceFall1 = IceFall1Sound;
            DontDestroyOnLoad(IceFall1);
        }
        if (!IceFall2){
            IceFall2 = IceFall2Sound;
            DontDestroyOnLoad(IceFall2);
        }
        if (!IceFall3){
            IceFall3 = IceFall3Sound;
            DontDestroyOnLoad(IceFall3);
        }
        if (!BoxHit){
            BoxHit = BoxHitSound;
            DontDestroyOnLoad(BoxHit);
        }
        if (!Drowning){
            Drowning = DrowningSound;
            DontDestroyOnLoad(Drowning);
        }
        if (!Ouch){
            Ouch = OuchSound;
            DontDestroyOnLoad(Ouch);
        }
        if (!Music){
            Music = GetMusic;
            DontDestroyOnLoad(Music);
        }
        
        // Must run after every slot is filled, because it writes mute to every static source.
        LoadSoundSettings();

        // Runs on each Awake, so every scene with a SoundManager puts the soundtrack into the
        // shared Music source again and restarts it from the beginning.
        Music.clip = Resources.Load<AudioClip>("Sounds/up_tap_main_soundtrack");
        Music.Play();
    }

    private void LoadSoundSettings()
    {
        bool mute;
        // With no saved key, the sources keep their inspector mute state and the key is stored as
        // 0 (unmuted), without a PlayerPrefs.Save call.
        if (PlayerPrefs.HasKey("MuteSound"))
        {
            if (PlayerPrefs.GetInt("MuteSound") == 1)
                mute = true;
            else
                mute = false;
            Jump1.mute = mute;
            Jump2.mute = mute;
            Jump3.mute = mute;
            Click.mute = mute;
            Coin.mute = mute;
            Death.mute = mute;
            Lose.mute = mute;
            Teleport.mute = mute;
            Tramp.mute = mute;
            Victory.mute = mute;
            Door.mute = mute;
            Arrow.mute = mute;
            IceFall1.mute = mute;
            IceFall2.mute = mute;
            IceFall3.mute = mute;
            BoxHit.mute = mute;
            Drowning.mute = mute;
            Ouch.mute = mute;
        }
        else
            PlayerPrefs.SetInt("MuteSound", 0);
        //---------------
        if (PlayerPrefs.HasKey("MuteMusic"))
        {
            // Music reads a separate key, so music and effects mute independently.
            if (PlayerPrefs.GetInt("MuteMusic") == 1)
                mute = true;
            else
                mute = false;
            Music.mute = mute;
        }
        else
            PlayerPrefs.SetInt("MuteMusic", 0);
    }
}
