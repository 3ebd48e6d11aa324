/*
 * Singleton holding the two PlayMaker FSMs that DownButton sends sound-name events to.
 */
using UnityEngine;

public class SoundManager : Singleton<SoundManager> {
    public PlayMakerFSM PublicSoundFSM;
    public PlayMakerFSM RegionSoundFSM;
}
