namespace Torvotor.Audio
{
    /// <summary>
    /// Each drum sound comes in three consecutive sets, so set n of a sound is its first set plus n - 1;
    /// the names of the clips under Resources/Audio are these names.
    /// </summary>
    public enum SoundNames
    {
        Null,
        Kick1, Kick2, Kick3,
        HiHatOpen1, HiHatOpen2, HiHatOpen3,
        HiHatClosed1, HiHatClosed2, HiHatClosed3,
        HiHatPedalOpen1, HiHatPedalOpen2, HiHatPedalOpen3,
        HiHatPedalClosed1, HiHatPedalClosed2, HiHatPedalClosed3,
        Tom11, Tom12, Tom13,
        Tom21, Tom22, Tom23,
        FloorTom11, FloorTom12, FloorTom13,
        FloorTom21, FloorTom22, FloorTom23,
        SnareDrum1, SnareDrum2, SnareDrum3,
        Ride1, Ride2, Ride3,
        Crash11, Crash12, Crash13,
        Crash21, Crash22, Crash23,
        China1, China2, China3,
        Rimshot1, Rimshot2, Rimshot3,

        HeavyAction,
        Pentagram,
        SmellsLikeGrunge,
        LongLifeDeath,
        RockEnergy
    }

    public enum AudioSourceNames
    {
        Kick,
        HiHatOpen,
        HiHatClosed,
        HiHatPedalOpen,
        HiHatPedalClosed,
        Tom1,
        Tom2,
        FloorTom1,
        FloorTom2,
        SnareDrum,
        Rimshot,
        Ride,
        Crash1,
        Crash2,
        China
    }

    public enum AudioMixerGroupsNames
    {
        Kick,
        HiHat,
        Tom1,
        Tom2,
        Floor1,
        Floor2,
        Snare,
        RimShot,
        Ride,
        Crash1,
        Crash2,
        China
    }

    public enum AudioSoundsGroupNames
    {
        Drums
    }
}
