// The wind of the next shot: WindManager sets it, Ball.SetWind applies it.
public class Wind
{
    public float windPower;
    public int step;
    public bool bFront;
}
