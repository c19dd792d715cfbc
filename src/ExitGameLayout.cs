/// <summary>
/// A UI layout whose preparation step does no work.
/// </summary>
public class ExitGameLayout : UILayout {
    protected override void PrepareLayout() {
    }
}
