namespace PedVoiceGroupRuntime
{
    using PrivaZa;

    internal static class Natives
    {
        // Audio
        public const Unified64 SetAudioFlag = unchecked((Unified64)(-5048581626714885542L));
    }
}
