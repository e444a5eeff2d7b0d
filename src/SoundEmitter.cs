/*
 * Plays a sound clip on request and scales its volume by the distance from this object to the
 * camera position plus its offset. EmitSound fades out any earlier playback and starts the clip at
 * volume 0. Each Update then sets the level, or silences it beyond maxDistance.
 */
using UnityEngine;
using BriroVia;

public class SoundEmitter : MonoBehaviour
{
    public AudioClipVolPit sfx;
    public float maxDistance;
    
    private AudioLink _audioLink;
    
    private void Start()
    {
    
    }

    private void Update()
    {
        if (_audioLink == null || _audioLink.audioSource == null || _audioLink.IsComplete())
        {
            // Calling OnDestroy here fades out and clears the link, so later frames return early
            // until EmitSound runs again.
            OnDestroy();
            return;   
        }
        
        var distance = Vector3.Distance(transform.position, Game.Session.gameCamera.transform.position + Game.Session.gameCamera.offsetVector);
        if (distance > maxDistance)
        {
            _audioLink.VolumeTo(0, 0);
            return;   
        }
        // Linear falloff from full volume at distance 0 to silence at maxDistance. Example:
        // maxDistance 10, distance 4 gives 0.6 × sfx.volume.
        var volume = Mathf.Lerp(0, sfx.volume, 1 - Mathf.InverseLerp(0, maxDistance, distance));
        _audioLink.VolumeTo(volume, 0);
    }

    public void EmitSound()
    {
        OnDestroy();
        // The sound starts at volume 0, so the first Update sets its audible level.
        _audioLink = Game.Session.Audio.Play(AudioCategory.SOUND, sfx.clip, 0, sfx.pitch);
    }

    private void OnDestroy()
    {
        if (_audioLink != null) _audioLink.FadeOut();
        _audioLink = null;
    }
    
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.grey;
        Gizmos.DrawWireSphere(transform.position, maxDistance);
    }
}
