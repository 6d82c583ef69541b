using LocalModels.Bean;

/// <summary>
/// One level of an addition prop
/// </summary>
public class AdditionPropData
{
    public AdditionPropData(AdditionPropBean data)
    {
        Data = data;
    }

    public AdditionPropBean Data { get; }
}
