/*
 * Chooses voice clips for a unit by its type and the event (built, selected, moved, ordered to
 * attack, attacking, died), mostly as a 50/50 pick between two clips. All voice lines go through
 * PlayVoice, which drops any line started less than 0.65 seconds after the last one played. The
 * type must be set through UnitType before any event, or no voice clip is chosen.
 */
using UnityEngine;

public class UnitVoice : MonoBehaviour
{
    private InvasionUnit.UnitType unitType;
    public InvasionUnit.UnitType UnitType
    {
        set
        {
            unitType = value;
        }
    }

    /// <summary>
    /// Starts high so the first voice line plays at once.
    /// </summary>
    float secondsSinceLastSound = 99;
    float secondsBetweenSounds = 0.65f;

    public void FixedUpdate()
    {
        // Advances by the fixed timestep, because FixedUpdate's Time.deltaTime is that step.
        secondsSinceLastSound += Time.deltaTime;
    }

    public void Built()
    {
        // The chime is played directly, so it is never held back by the voice throttle.
        Sounds.Instance.Play(Sounds.Instance.GS.ascend_chime_bright, 0.25f);
        AudioClip clip = null;
        if (unitType == InvasionUnit.UnitType.Melee)
        {
            clip = Sounds.Instance.GS.Male6_RideToVictory_ToddBooth;
        }
        else if (unitType == InvasionUnit.UnitType.ShortRange)
        {
            clip = Sounds.Instance.GS.Male23_PainSufferingRain_ChrisGrant;
        }
        else if (unitType == InvasionUnit.UnitType.LongRange)
        {
            clip = Sounds.Instance.GS.Male31_RollOut_DaveCain;
        }

        PlayVoice(clip);
    }

    public void Selected()
    {
        AudioClip clip = null;
        if (unitType == InvasionUnit.UnitType.Melee)
        {
            // Random.Range with integers excludes the maximum, giving 0 to 99, so values of 50 and
            // above are exactly half.
            if (Random.Range(0, 100) >= 50)
            {
                clip = Sounds.Instance.GS.Male6_Yeah_ToddBooth;
            } else
            {
                clip = Sounds.Instance.GS.Male6_YesCommander_ToddBooth;
            }
        }
        else if (unitType == InvasionUnit.UnitType.ShortRange)
        {
            if (Random.Range(0, 100) >= 50)
            {
                clip = Sounds.Instance.GS.Male23_Commander_ChrisGrant;
            } else
            {
                clip = Sounds.Instance.GS.Male23_Ready1_ChrisGrant;
            }
        }
        else if (unitType == InvasionUnit.UnitType.LongRange)
        {
            if (Random.Range(0, 100) >= 50)
            {
                clip = Sounds.Instance.GS.Male31_LeadMe_DaveCain;
            } else
            {
                clip = Sounds.Instance.GS.Male31_Commander_DaveCain;
            }
        }

        PlayVoice(clip);
    }

    public void Moved()
    {
        AudioClip clip = null;
        if (unitType == InvasionUnit.UnitType.Melee)
        {
            if (Random.Range(0, 100) >= 50)
            {
                clip = Sounds.Instance.GS.Male6_AsYouWish_ToddBooth;
            }
            else
            {
                clip = Sounds.Instance.GS.Male6_RightAway_ToddBooth;
            }
        }
        else if (unitType == InvasionUnit.UnitType.ShortRange)
        {
            if (Random.Range(0, 100) >= 50)
            {
                clip = Sounds.Instance.GS.Male23_ImOnIt1_ChrisGrant;
            }
            else
            {
                clip = Sounds.Instance.GS.Male23_WillDo_ChrisGrant;
            }
        }
        else if (unitType == InvasionUnit.UnitType.LongRange)
        {
            if (Random.Range(0, 100) >= 50)
            {
                clip = Sounds.Instance.GS.Male31_Moving_DaveCain;
            } else
            {
                clip = Sounds.Instance.GS.Male31_Ok_DaveCain;
            }
        }


        PlayVoice(clip);
    }

    public void SetAttack()
    {
        AudioClip clip = null;
        if (unitType == InvasionUnit.UnitType.Melee)
        {
            if (Random.Range(0, 100) >= 50)
            {
                clip = Sounds.Instance.GS.Male6_Destroy_ToddBooth;
            }
            else
            {
                clip = Sounds.Instance.GS.Male6_WillCrushThem_ToddBooth;
            }
        }
        else if (unitType == InvasionUnit.UnitType.ShortRange)
        {
            if (Random.Range(0, 100) >= 50)
            {
                clip = Sounds.Instance.GS.Male23_Engaging_ChrisGrant;
            }
            else
            {
                clip = Sounds.Instance.GS.Male23_Destroy_ChrisGrant;
            }
        }
        else if (unitType == InvasionUnit.UnitType.LongRange)
        {
            if (Random.Range(0, 100) >= 50)
            {
                clip = Sounds.Instance.GS.Male31_LockedAndLoaded_DaveCain;
            }
            else
            {
                clip = Sounds.Instance.GS.Male31_LetsDoThis_DaveCain;
            }
        }

        PlayVoice(clip);
    }

    public void Attack()
    {
        AudioClip clip = null;
        // Melee and short-range units share the same two exertion clips.
        if (unitType == InvasionUnit.UnitType.Melee
            || unitType == InvasionUnit.UnitType.ShortRange)
        {
            if (Random.Range(0, 100) >= 50)
            {
                clip = Sounds.Instance.GS.Male23_Exert2_ChrisGrant;
            }
            else
            {
                clip = Sounds.Instance.GS.Male23_Exert3_ChrisGrant;
            }
        }
        else if (unitType == InvasionUnit.UnitType.LongRange)
        {
            if (Random.Range(0, 100) >= 50)
            {
                clip = Sounds.Instance.GS.Male23_Exert4_ChrisGrant;
            }
            else
            {
                clip = Sounds.Instance.GS.Male31_Exert5_DaveCain;
            }
        }

        PlayVoice(clip);

        // Example: if the clip played, the timer was reset to 0 and becomes 0.65, so the next
        // voice can play at once; if it was throttled, 0.65 is still added to the elapsed time.
        secondsSinceLastSound += secondsBetweenSounds; // attack sounds don't hold back the next unit voice
    }

    public void Died()
    {
        AudioClip clip = null;
        if (unitType == InvasionUnit.UnitType.Melee)
        {
            clip = Sounds.Instance.GS.Male6_Death2_ToddBooth;
        }
        else if (unitType == InvasionUnit.UnitType.ShortRange)
        {
            clip = Sounds.Instance.GS.Male23_Death1_ChrisGrant;
        }
        else if (unitType == InvasionUnit.UnitType.LongRange)
        {
            clip = Sounds.Instance.GS.Male31_Death4_DaveCain;
        }

        // A death line is also throttled and is dropped if another line started within the last
        // 0.65 seconds.
        PlayVoice(clip);

    }

    private void PlayVoice(AudioClip ac)
    {
        // A null clip plays nothing and leaves the timer untouched, so it does not delay the next
        // line.
        if (ac != null && secondsSinceLastSound >= secondsBetweenSounds)
        {
            Sounds.Instance.Play(ac, 1.0f);
            secondsSinceLastSound = 0;
        }
    }
}
