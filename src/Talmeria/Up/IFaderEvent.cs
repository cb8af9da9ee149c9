namespace Talmeria.Up {
// Fader calls these on its callback target when a fade ends.
public interface IFaderEvent
{
	void OnFadeIn( object parameter );
	void OnFadeOut( object parameter );
}
} // namespace Talmeria.Up
