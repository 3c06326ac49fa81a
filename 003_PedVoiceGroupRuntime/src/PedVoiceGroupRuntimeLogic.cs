/*
 * Sets the multiplayer-data audio flag once, when the script is constructed, if configuration
 * allows it. The constructor builds the module and applies its default config. It then passes the
 * module to OptionalConfigBridge, which can route a loaded config through the module's ApplyConfig
 * into the script. The module normalizes each config before handing it to the script, stamping its
 * type, method and version. Of all the data a file can carry, only the primary JSON is kept.
 */
namespace PedVoiceGroupRuntime
{
    using System;
    using System.Reflection;
    using GTA;
    using PrivaZa;

    public sealed class MpAudioEnableOnly : Script
    {
        private PedVoiceGroupRuntimeConfig _config;

        public MpAudioEnableOnly()
        {
            var module = new PedVoiceGroupRuntimeModule(this);
            // Defaults go in first, so _config holds a value even when the bridge applies nothing.
            ApplyConfig((PedVoiceGroupRuntimeConfig)module.CreateDefaultConfig());
            OptionalConfigBridge.TryLoadAndApply(module);

            // This is checked after the bridge call, so a loaded EnableLoadMpData overrides the
            // default of true.
            if (_config != null && _config.EnableLoadMpData)
            {
                UnifiedNative.Call(Natives.SetAudioFlag, "LoadMPData", true);
            }
        }

        internal void ApplyConfig(PedVoiceGroupRuntimeConfig config)
        {
            _config = config;
            // One-shot behavior: no Tick registered.
        }
    }

    internal sealed class PedVoiceGroupRuntimeModule : IConfigModule, IConfigDataTypedModule
    {
        private readonly MpAudioEnableOnly _owner;

        /// <summary>
        /// There is one primary JSON file and no addons or multi-JSON parts; malformed or
        /// incomplete files are repaired and unknown fields are removed.
        /// </summary>
        public ParseModifierPolicy Policy { get; } = new ParseModifierPolicy
        {
            HasPrimaryJson = true,
            IsAddonable = false,
            IsMultiJsonMod = false,
            PrimaryJsonFileName = "PedVoiceGroupRuntime.json",
            RepairOnInvalid = true,
            RepairOnMissingFields = true,
            RemoveUnknownFields = true,
            DuplicateRulePolicy = DuplicateRulePolicy.LastPrimaryWriteWins,
            MergeMode = MergeMode.Replace
        };

        public PedVoiceGroupRuntimeModule(MpAudioEnableOnly owner)
        {
            _owner = owner;
        }

        public string ModuleId { get { return "PedVoiceGroupRuntime"; } }
        public Assembly ModuleAssembly { get { return typeof(MpAudioEnableOnly).Assembly; } }
        public string PrimaryDataType { get { return "PedVoiceGroupRuntimeConfig"; } }
        public string AddonDataType { get { return null; } }
        public string MultiJsonDataType { get { return null; } }
        public Type ConfigType { get { return typeof(PedVoiceGroupRuntimeConfig); } }
        public Type AddonType { get { return null; } }
        public Type MultiJsonType { get { return null; } }

        public object CreateDefaultConfig()
        {
            return new PedVoiceGroupRuntimeConfig();
        }

        public object NormalizeConfig(object config)
        {
            // A null or foreign object becomes fresh defaults; the header fields are then
            // overwritten, so a file stating Version 3 comes back as 1.
            var c = config as PedVoiceGroupRuntimeConfig ?? new PedVoiceGroupRuntimeConfig();
            c.DataType = PrimaryDataType;
            c.DataMethod = ConfigDataMethod.PrimaryConfigData;
            c.Version = 1;
            return c;
        }

        public object NormalizeAddon(object addon, object currentConfig) { return null; }
        public object NormalizeMultiJsonPart(object part, object currentConfig) { return null; }
        /// <summary>
        /// Defaults are ignored: the primary replaces them whole, and a null primary yields new
        /// defaults through NormalizeConfig.
        /// </summary>
        public object MergePrimary(object defaults, object primary) { return NormalizeConfig(primary); }
        /// <summary>
        /// Parts and addons are discarded; the current config is only renormalized.
        /// </summary>
        public object MergeMultiJsonPart(object current, object part) { return NormalizeConfig(current); }
        public object MergeAddon(object current, object addon) { return NormalizeConfig(current); }

        public void ApplyConfig(object config)
        {
            // The cast holds because NormalizeConfig always returns a PedVoiceGroupRuntimeConfig.
            _owner.ApplyConfig((PedVoiceGroupRuntimeConfig)NormalizeConfig(config));
        }
    }

    public sealed class PedVoiceGroupRuntimeConfig : IConfigDocument
    {
        public ConfigDataMethod DataMethod { get; set; }
        public string DataType { get; set; } = "PedVoiceGroupRuntimeConfig";
        public int Version { get; set; } = 1;

        // If true, executes once: UnifiedNative.Call(Natives.SetAudioFlag, "LoadMPData", true)
        public bool EnableLoadMpData { get; set; } = true;
    }
}
