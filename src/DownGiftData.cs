using LocalModels.Bean;

/// <summary>
/// A dropped egg's weight row and the level it stands for
/// </summary>
public class DownGiftData
{
    public DownGiftData(DownGiftBean data)
    {
        Data = data;
    }

    public DownGiftBean Data { get; }

    public int Level;
}
