/// <summary>
/// Holds one value of type T, which can be set at construction or later.
/// </summary>
public class SingleItem<T>
{
    public T Value { get; set; }

    public SingleItem() { }

    public SingleItem(T value)
    {
        Value = value;
    }
}
