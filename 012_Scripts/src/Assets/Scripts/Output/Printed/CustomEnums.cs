/*
 * Declares five enums: three name audio clips (bada voice lines, effects, narration), one lists
 * bedroom actions with a None value, and one lists animation triggers. Only None sets its own
 * value; every other member takes its position counted from zero.
 */
namespace CustomEnums
{
    // This file lists the enums used.

public enum BadaVocualsSchool
{
        /// <summary>
        /// Counting from zero, audio_bada_bed01 is 0 and audio_bada_outside01 is 16, so inserting a
        /// member shifts every later number.
        /// </summary>
        audio_bada_bed01,
        audio_bada_bed02,
        audio_bada_bedroom01,
        audio_bada_bedroom02,
        audio_bada_pajamas01,
        audio_bada_bathroom01,
        audio_bada_toilet01,
        audio_bada_cereal01,
        audio_bada_homework01,
        audio_bada_juice01,
        audio_bada_kitchen01,
        audio_bada_lunchbox01,
        audio_bada_lunchbox02,
        audio_bada_lunchbox03,
        audio_bada_hallway01,
        audio_bada_shoes01,
        audio_bada_outside01,
}

public enum SoundEffectsSchool
{
        /// <summary>
        /// Adding members after audio_eff_faucet, which is 15, leaves existing numbers unchanged.
        /// </summary>
        audio_eff_alarmclock,
        audio_eff_brush_hair,
        audio_eff_bus_breaking,
        audio_eff_bus_door,
        audio_eff_bus_driving,
        audio_eff_bus_driving_music,
        audio_eff_door_close,
        audio_eff_door_open,
        audio_eff_dressing,
        audio_eff_drinking,
        audio_eff_eating,
        audio_eff_room_completed,
        audio_eff_stomachgrowl,
        audio_eff_twinkle,
        audio_eff_zipping,
        audio_eff_faucet,
}

public enum NarrationSchool
{
        /// <summary>
        /// audio_nar_homework03 is 20, not 8, because it sits after the hallway members.
        /// </summary>
        audio_nar_bed01,
        audio_nar_bed02,
        audio_nar_bed03,
        audio_nar_bed04,
        audio_nar_bedroom01,
        audio_nar_pajamas01,
        audio_nar_homework01,
        audio_nar_homework02,
        audio_nar_kitchen01,
        audio_nar_lunchbox01,
        audio_nar_lunchbox02,
        audio_nar_bathroom01,
        audio_nar_hairbrush01,
        audio_nar_soap01,
        audio_nar_toilet01,
        audio_nar_backpack01,
        audio_nar_backpack02,
        audio_nar_hallway01,
        audio_nar_hallway02,
        audio_nar_hallway03,
        audio_nar_homework03,
        audio_nar_lunchbox04,
        audio_nar_shoes01,
        audio_nar_shoes02,
        audio_nar_outside01,
}

public enum BedroomActions
{
        /// <summary>
        /// WakeUp is 0, so default(BedroomActions) reads as WakeUp, not None, which is -1.
        /// </summary>
        WakeUp,
        RemovePyjamas,
        AddShirt,
        AddPants,
        /** Default No Option Valid */
        None = -1,
}

public enum TriggerAnimations
{
        /// <summary>
        /// SayingHello is 0, Great01 is 1 and Great02 is 2.
        /// </summary>
        SayingHello,
        Great01,
        Great02,
}

}
