namespace CustomEnums
{
    // The audio channels the game plays on: the exposed groups of the Audio Master's mixer, by name.

public enum AudioChannels
{
        Master,
        Music,
        SoundEffects,
        Narration,
        Vocals,
}

}
