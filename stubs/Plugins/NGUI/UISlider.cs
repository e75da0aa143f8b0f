// Stand-in for NGUI's UISlider (the real library is not in the repository): a progress bar that the user drags.
public class UISlider : UIProgressBar
{
}
