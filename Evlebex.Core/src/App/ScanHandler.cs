using Evlebex.Core.Log;
using Evlebex.Core.Pipeline;
using Evlebex.Core.Settings;

namespace Evlebex.Core.App;

/// <summary>Runs one receiver's scan through the output pipeline and records the outcome.</summary>
public sealed class ScanHandler(
    OutputPipeline pipeline,
    ScanRecorder recorder,
    UnhandledScans? unhandled = null,
    Func<PipelineOverrides>? overrides = null)
{
    /// <summary>
    /// Retryable outcomes are neither recorded nor shown, so a resent scan produces exactly one log
    /// entry.
    /// </summary>
    public async Task<ScanDecision> HandleScanAsync(
        ScanInput item,
        DeviceRef device,
        CancellationToken cancellationToken = default)
    {
        var outcome = await pipeline.ProcessAsync(
                item, device, overrides?.Invoke() ?? PipelineOverrides.None, cancellationToken)
            .ConfigureAwait(false);
        if (outcome.IsRetryable)
        {
            // Not recorded: the scan is kept as unhandled until it is sent again.
            unhandled?.Insert(device.Id, item.Id);
            return outcome.Decision;
        }

        recorder.Record(outcome, item, device);
        return outcome.Decision;
    }
}
