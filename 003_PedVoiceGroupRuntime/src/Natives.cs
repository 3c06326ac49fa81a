/*
 * Gives the audio-flag native a short constant name for native calls.
 */
namespace PedVoiceGroupRuntime
{
    using PrivaZa;

    internal static class Natives
    {
        // Audio
        public const Unified64 SetAudioFlag = Unified64.SET_AUDIO_FLAG;
    }
}
