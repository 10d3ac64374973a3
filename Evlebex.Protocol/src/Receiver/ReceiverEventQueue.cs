namespace Evlebex.Protocol.Receiver;

using System;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;

// The single path through which the receiver delivers events. One reader
// owns a channel and hands events to the app sequentially, so the TCP loop
// is never blocked on UI delivery and events stay in order. The channel is
// unbounded: memory stands in for slack while the app catches up, and the
// app's own brief dispatch keeps the backlog near zero normally. Because it
// is unbounded, a producer that outruns a stalled consumer would grow memory
// without limit, so lossy diagnostic and refused-connection events arriving
// while DroppableLimit of them are already queued are dropped rather than
// queued, and the count of them is reported the next time the queue drains.
// A refusal because a pairing could not be saved is never droppable.
internal sealed class ReceiverEventQueue
{
  public const int DroppableLimit=1000;

  private readonly Channel<Entry> _channel=Channel.CreateUnbounded<Entry>(
    new UnboundedChannelOptions
    {
      SingleReader=true,
    } );

  private readonly Action<ReceiverEvent> _deliver;
  private readonly Task                  _pump;

  private int  _backlog;
  private int  _queuedDroppable;
  private long _dropped;

  public ReceiverEventQueue(Action<ReceiverEvent> deliver)
  {
    ArgumentNullException.ThrowIfNull( deliver );

    _deliver=deliver;
    _pump   =Task.Run( PumpAsync );
  }

  public int Backlog => Volatile.Read( ref _backlog );

  // Posting is possible after completion, so this never throws once the
  // channel is completing.
  public void Post(ReceiverEvent receiverEvent)
  {
    ArgumentNullException.ThrowIfNull( receiverEvent );

    bool isDroppable=IsDroppable( receiverEvent );

    // The increment reserves a slot before the check, so concurrent posters cannot all pass at
    // 1000; the loser gives its slot back.
    if(isDroppable
    && Interlocked.Increment( ref _queuedDroppable ) > DroppableLimit)
    {
      Interlocked.Decrement( ref _queuedDroppable );
      Interlocked.Increment( ref _dropped );
      return;
    }

    // Backlog is raised before the write so the pump's decrement can never take it below zero.
    Interlocked.Increment( ref _backlog );

    // TryWrite fails only after completion, and undoing both counters keeps them matching what the
    // pump will still read.
    if(!_channel.Writer.TryWrite( new Entry( receiverEvent, isDroppable ) ))
    {
      Interlocked.Decrement( ref _backlog );

      if(isDroppable)
      {
        Interlocked.Decrement( ref _queuedDroppable );
      }
    }
  }

  public Task CompleteAsync()
  {
    _channel.Writer.TryComplete();

    return _pump;
  }

  private static bool IsDroppable(ReceiverEvent receiverEvent)
    => receiverEvent switch
    {
      ReceiverEvent.Diagnostic                                       => true,

      ReceiverEvent.Refused { Reason: "pairing could not be saved" } => false,
      ReceiverEvent.Refused                                          => true,

      _                                                              => false,
    };

  private async Task PumpAsync()
  {
    await foreach(Entry entry in
                  _channel.Reader.ReadAllAsync()
                          .ConfigureAwait( false ))
    {
      // Counters fall before delivery so a slow consumer does not hold a droppable slot.
      Interlocked.Decrement( ref _backlog );

      if(entry.Droppable)
      {
        Interlocked.Decrement( ref _queuedDroppable );
      }

      Deliver( entry.Event );

      // Dropped counts are reported once no droppable events remain queued, so the summary follows
      // the last surviving notice rather than interrupting a burst.
      if(Volatile.Read( in _queuedDroppable ) == 0)
      {
        ReportDropped();
      }
    }

    // Reached after completion drains the channel, so drops since the last report are not lost.
    ReportDropped();
  }

  private void ReportDropped()
  {
    long dropped=Interlocked.Exchange( ref _dropped, 0 );

    if(dropped > 0)
    {
      Deliver( new ReceiverEvent.Diagnostic(
                 $"{dropped} refused-connection and diagnostic events "
               + "were dropped: the app is not keeping up" ) );
    }
  }

  private void Deliver(ReceiverEvent receiverEvent)
  {
    try
    {
      _deliver( receiverEvent );
    }
    catch(Exception)
    {
      // A throwing consumer takes one event, not the pump.
    }
  }

  private readonly record struct Entry(ReceiverEvent Event, bool Droppable);
}
