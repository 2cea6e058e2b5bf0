using System.Threading.Channels;

namespace Galvaza.Shared.Cards;

/// <summary>
/// Stores cards inside a <see cref="Channel{T}"/> so consumers can
/// dequeue cards independently while ordering is controlled by the
/// channel itself instead of by a C# <see cref="Queue{T}"/>.
/// </summary>
public class ChannelDeck
{
	private readonly Channel<Card> _channel;

	/// <summary>
	/// Creates a deck backed by an unbounded channel.
	/// </summary>
	public ChannelDeck(IEnumerable<Card> cards, bool shuffle = true)
	{
		ArgumentNullException.ThrowIfNull(cards);

		// Only the constructor writes, so a single writer is declared; many consumers may read at
		// once.
		_channel = Channel.CreateUnbounded<Card>(new UnboundedChannelOptions
		{
			SingleReader = false,
			SingleWriter = true
		});

		// The source is enumerated once here, so a lazy sequence is not re-run and the caller's
		// collection is left untouched.
		var orderedCards = cards.ToList();

		if (shuffle)
			orderedCards = orderedCards.Shuffle().ToList();

		foreach (var card in orderedCards)
		{
			// Unbounded channels accept writes until completed, so this throws only if the writer
			// were already closed.
			if (!_channel.Writer.TryWrite(card))
				throw new InvalidOperationException("Unable to enqueue a card into the channel-backed deck.");
		}

		// Completing the writer makes the deck finite: once empty, reads end instead of waiting
		// forever. DrawAsync then throws ChannelClosedException.
		_channel.Writer.Complete();
	}

	/// <summary>
	/// Gets the read side of the underlying channel.
	/// </summary>
	public ChannelReader<Card> Reader => _channel.Reader;

	/// <summary>
	/// Gets the number of cards currently buffered in the channel.
	/// </summary>
	public int RemainingCount => _channel.Reader.Count;

	/// <summary>
	/// Reads the next card from the channel, waiting asynchronously if necessary.
	/// </summary>
	public ValueTask<Card> DrawAsync(CancellationToken cancellationToken = default)
	{
		return _channel.Reader.ReadAsync(cancellationToken);
	}

	/// <summary>
	/// Attempts to dequeue the next card, returning false once the channel is empty and closed.
	/// </summary>
	public async ValueTask<(bool Success, Card Card)> TryDrawAsync(CancellationToken cancellationToken = default)
	{
		// Returns false only when the channel is both empty and completed.
		if (!await _channel.Reader.WaitToReadAsync(cancellationToken))
			return (false, default);

		// Another reader may take the card between the wait and this read, so losing that race
		// reports failure rather than blocking.
		return _channel.Reader.TryRead(out var card)
			? (true, card)
			: (false, default);
	}

	/// <summary>
	/// Waits until the channel contains at least one more card or closes.
	/// </summary>
	public ValueTask<bool> WaitToDrawAsync(CancellationToken cancellationToken = default)
	{
		return _channel.Reader.WaitToReadAsync(cancellationToken);
	}

	/// <summary>
	/// Streams all remaining cards until the channel closes.
	/// </summary>
	public IAsyncEnumerable<Card> ReadAllAsync(CancellationToken cancellationToken = default)
	{
		return _channel.Reader.ReadAllAsync(cancellationToken);
	}

	/// <summary>
	/// Creates a standard 52-card deck as a channel-backed deck.
	/// </summary>
	public static ChannelDeck CreateStandard52CardDeck(bool shuffle = true)
	{
		return new(CardPile.CreateStandard52CardDeckCards(), shuffle);
	}
}
