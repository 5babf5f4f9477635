/// <summary>
/// What the next scenes load: the car, an index into InGameController.Cars, and the scene that
/// "Loading" goes on to.
/// </summary>
public static class LoadDetails
{
    public static int carToLoad;
    public static string levelToLoad;
}
