/*
 * Delays visibility changes. ActiveOn and ActiveOff record a direction and restart a countdown.
 * When the countdown expires, Update plays the TweenPosition and TweenScale on this object in that
 * direction, enables any Sequence_Animated, and shows or hides any UITexture.
 */
using UnityEngine;

public class ObjectActived : MonoBehaviour
{
    bool isActive;
    bool isPlay;
    /// <summary>
    /// With the default 0.01 s at 60 fps, one frame's deltaTime of about 0.0167 s ends the
    /// countdown, so effects start on the first Update after the call.
    /// </summary>
    public float delayTime = 0.01f;
    float _delayLeft;
    public void Start()
    {

    }

    public void ActiveOn()
    {
        isPlay = true;
        isActive = true;
        _delayLeft = delayTime;
    }

    public void ActiveOff()
    {
        isPlay = true;
        isActive = false;
        _delayLeft = delayTime;
    }

    void Update()
    {
        if(!isPlay)
        {
            return;
        }

        // Once the countdown reaches zero nothing further runs until ActiveOn or ActiveOff resets
        // it.
        if(_delayLeft>0)
        {
            _delayLeft -= Time.deltaTime;
            if(_delayLeft<=0)
            { 
                var tween = gameObject.GetComponent<TweenPosition>();
                if (tween != null)
                {
                    tween.enabled = true;
                    // Play(true) runs a tween forward and Play(false) runs it in reverse.
                    tween.Play(isActive);
                }
                var tween_scale = gameObject.GetComponent <TweenScale>( );
                if( tween_scale != null)
                {
                    tween_scale.enabled = true;
                    tween_scale.Play(isActive);
                }
                var tween_sequence = gameObject.GetComponent<Sequence_Animated>();
                if (tween_sequence != null)
                {
                    // The sequence is enabled on both ActiveOn and ActiveOff, never disabled.
                    tween_sequence.enabled = true;
                }

                if(gameObject.GetComponent<UITexture>( )!=null)
                {
                    gameObject.GetComponent<UITexture>().enabled = isActive;
                }

            }
        }
    }

    public void ObecjtActiveOn()
    {
        this.gameObject.SetActive(true);
    }

    public void ObecjtActiveOff()
    {
        this.gameObject.SetActive(false);
    }

}
