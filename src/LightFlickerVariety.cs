/// <summary>
/// The patterns of LightFlicker.flickerTypes, in the same order; Custom (13) uses the light's own
/// customLightFlicker string.
/// </summary>
public enum LightFlickerVariety
{
    Off,
    On,
    Flicker,
    SlowStrongPulse,
    CandleFlicker,
    FastStrobe,
    GentlePulse,
    FlickerB,
    CandleFlickerB,
    CandleFlickerC,
    SlowStrobe,
    FluorescentFlicker,
    SlowPulseNoBlack,
    Custom
}
