/// <summary>
/// Something that shows the medium rectangle while MrecResolver lets it.
/// </summary>
public interface IMrecHolder
{
    void SetMrecVisibility(bool visible);
}
