/// <summary>
/// Two enums; DormScreenState pins its five values explicitly from 0 through 4.
/// </summary>
public enum DormState
{
    DormScene,
    DormScreen,   
    DormWindow,
}

public enum DormScreenState
{
    Home = 0,
    Bill = 1,
    Shop = 2,
    Mail = 3,
    Forum = 4,
}
