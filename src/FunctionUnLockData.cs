using EnumType;

/// <summary>
/// A function and the player level that unlocks it
/// </summary>
public class FunctionUnLockData
{
    public Function function;
    public int unLockLevel;

    public bool isUnLock => SingletonSelf<PlayerInfo>.GetSingleton().Level >= unLockLevel;
}
