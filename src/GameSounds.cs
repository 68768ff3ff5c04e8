/*
 * Holds the game's sound clips as Inspector-assigned fields plus one AudioSource, and keeps a
 * single copy of this object alive across scene loads. The clip field names match the ones other
 * classes here pass to Sounds.Instance.Play, such as the unit voice lines and the build and shot
 * effects. Awake runs the duplicate check each time a scene containing this object loads.
 */
using UnityEngine;

public class GameSounds : MonoBehaviour
{

    /// <summary>
    /// Any clip left unassigned in the Inspector stays null; UnitVoice.PlayVoice skips a null clip,
    /// so a missing voice line is silent rather than an error there.
    /// </summary>
    public AudioClip light_click;
    public AudioClip select;
    public AudioClip tap;
    public AudioClip trumpet_chime_3;
    public AudioClip whoose_sharp_whip;
    public AudioClip whoose_tennis_hit;
    public AudioClip whoose_tennis_hit_2;
    public AudioClip whoose_tennis_racket; 
    public AudioClip pop;
    public AudioClip chime_2_beeps;
    public AudioClip ascend_chime_bright;
    public AudioClip coin_glow;

    public AudioClip Male6_AsYouWish_ToddBooth;
    public AudioClip Male6_Death2_ToddBooth;
    public AudioClip Male6_Destroy_ToddBooth;
    public AudioClip Male6_RideToVictory_ToddBooth;
    public AudioClip Male6_Yeah_ToddBooth;
    public AudioClip Male6_WillCrushThem_ToddBooth;
    public AudioClip Male6_YesCommander_ToddBooth;
    public AudioClip Male6_RightAway_ToddBooth;

    public AudioClip Male23_Commander_ChrisGrant;
    public AudioClip Male23_Death1_ChrisGrant;
    public AudioClip Male23_Engaging_ChrisGrant;
    public AudioClip Male23_ImOnIt1_ChrisGrant;
    public AudioClip Male23_PainSufferingRain_ChrisGrant;
    public AudioClip Male23_Destroy_ChrisGrant;
    public AudioClip Male23_Ready1_ChrisGrant;
    public AudioClip Male23_WillDo_ChrisGrant;
    public AudioClip Male23_Exert2_ChrisGrant;
    public AudioClip Male23_Exert3_ChrisGrant;
    public AudioClip Male23_Exert4_ChrisGrant;

    public AudioClip Male31_LeadMe_DaveCain;
    public AudioClip Male31_LockedAndLoaded_DaveCain;
    public AudioClip Male31_Moving_DaveCain;
    public AudioClip Male31_LetsDoThis_DaveCain;
    public AudioClip Male31_Death4_DaveCain;
    public AudioClip Male31_CanDo_DaveCain;
    public AudioClip Male31_Commander_DaveCain;
    public AudioClip Male31_RollOut_DaveCain;
    public AudioClip Male31_Ok_DaveCain;
    public AudioClip Male31_Exert5_DaveCain;

    public AudioClip MaleAdvisor6_Building_JohnGallino;
    public AudioClip MaleAdvisor6_GoodNewsMyLord_JohnGallino;
    public AudioClip MaleAdvisor6_MissionComplete_JohnGallino;

	public AudioSource audioSource;

    /// <summary>
    /// If another object named "GameSounds" already exists, this copy is destroyed, which relies on
    /// the kept object having exactly that name.
    /// </summary>
    public virtual void Awake()
    {
        // GameObject.Find returns one active object with this exact name, so renaming the scene
        // object turns off the duplicate check.
        GameObject found = GameObject.Find("GameSounds");
        // When Find returns this same object, no other copy was found, so this one is kept.
        if(found != null && found != gameObject)
        {
            Destroy(gameObject);
        } else
        {
            // Keeps the object through scene changes such as LoadApp's load of MainUI, so clip
            // references stay available in later scenes.
            DontDestroyOnLoad(transform.gameObject);
        }
       
    }
}
