/// <summary>
/// Lets IDragMorphObserver instances register for its drag events and later leave them.
/// </summary>
public interface IDragMorphObservable
{
	void Subscribe(IDragMorphObserver observer);
	void Unsubscribe(IDragMorphObserver observer);
}
