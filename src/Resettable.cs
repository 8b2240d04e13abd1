/// <summary>
/// Something a room puts back as it was.
/// </summary>
public interface Resettable
{
    void Reset();
}
