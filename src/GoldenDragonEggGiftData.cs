using LocalModels.Bean;

/// <summary>
/// A golden egg's weight row and the level it stands for
/// </summary>
public class GoldenDragonEggGiftData
{
    public GoldenDragonEggGiftData(GoldenDragonEggGiftBean data)
    {
        Data = data;
    }

    public GoldenDragonEggGiftBean Data { get; }

    public int Level;
}
