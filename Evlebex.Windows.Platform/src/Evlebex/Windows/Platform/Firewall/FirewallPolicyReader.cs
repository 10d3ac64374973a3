/*
 * Reads the Windows Firewall policy through late-bound COM and copies it into an immutable
 * snapshot. It collects the enabled, block-all and default-inbound settings for each of the three
 * profiles, then the active profile mask, then every rule. The policy, rule collection and
 * individual rule objects are each released in finally blocks, even when reading fails.
 */
using System.Runtime.InteropServices;

namespace Evlebex.Windows.Platform.Firewall;

internal static class FirewallPolicyReader
{
    private const string ProgramId = "HNetCfg.FwPolicy2";
    private const int RuleDirectionIn = 1;
    private const int ActionAllow = 1;

    public static FirewallPolicySnapshot Read()
    {
        var type = Type.GetTypeFromProgID(ProgramId)
            ?? throw new COMException("HNetCfg.FwPolicy2 is not registered.", unchecked((int)0x80040154));
        dynamic policy = Activator.CreateInstance(type)!;
        try
        {
            var profileValues = new[] { FirewallProfiles.Domain, FirewallProfiles.Private, FirewallProfiles.Public };
            var profiles = new Dictionary<FirewallProfiles, FirewallProfileSettings>();
            foreach (var profile in profileValues)
            {
                // The profile's numeric enum value serves as the index into each per-profile COM
                // property.
                int id = (int)profile;
                profiles[profile] = new FirewallProfileSettings(
                    (bool)policy.FirewallEnabled[id],
                    (bool)policy.BlockAllInboundTraffic[id],
                    (int)policy.DefaultInboundAction[id] == ActionAllow);
            }

            var currentProfiles = (FirewallProfiles)(int)policy.CurrentProfileTypes;
            var rules = new List<FirewallRule>();
            dynamic ruleCollection = policy.Rules;
            try
            {
                foreach (dynamic rule in (System.Collections.IEnumerable)ruleCollection)
                {
                    // Releasing in finally frees the rule's COM object even when ReadRule throws,
                    // but that exception still ends the whole read.
                    try { rules.Add(ReadRule(rule)); }
                    finally { Marshal.ReleaseComObject(rule); }
                }
            }
            finally { Marshal.ReleaseComObject(ruleCollection); }

            return new FirewallPolicySnapshot(currentProfiles, profiles, rules);
        }
        finally
        {
            // The snapshot is already built from copied values, so dropping every reference to the
            // policy here is harmless.
            Marshal.FinalReleaseComObject(policy);
        }
    }

    private static FirewallRule ReadRule(dynamic rule)
    {
        // Only the name is defaulted to empty, so the other string fields may be null.
        string name = (string)rule.Name ?? "";
        bool enabled = (bool)rule.Enabled;
        // Any direction value other than inbound counts as outbound, and any action other than
        // allow counts as block.
        bool inbound = (int)rule.Direction == RuleDirectionIn;
        bool allow = (int)rule.Action == ActionAllow;
        string application = (string)rule.ApplicationName;
        string service = (string)rule.ServiceName;
        // Masking keeps only the low three bits, so a value with every bit set becomes 7.
        var profiles = (FirewallProfiles)((int)rule.Profiles & 0x7);
        int protocol = (int)rule.Protocol;
        string localPorts = (string)rule.LocalPorts;
        return new FirewallRule(name, enabled, inbound, allow, application, service, profiles, protocol, localPorts);
    }
}
