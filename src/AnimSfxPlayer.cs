/*
 * Plays a one-shot clip picked by name from sounds; a name with no match makes Find return null.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimSfxPlayer : MonoBehaviour {
    public List<NamedSound> sounds;
    public AudioSource soundPlayer;

    public void PlaySfx(string sfxName) {
        soundPlayer.PlayOneShot(sounds.Find(i => { 
            return i.name == sfxName; 
        }).sound);
    }
}
