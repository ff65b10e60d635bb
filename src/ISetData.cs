/// <summary>
/// A view that shows one item of data.
/// </summary>
public interface ISetData<T>
{
    void SetData(T data);
}
