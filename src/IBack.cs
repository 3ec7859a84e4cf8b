/// <summary>
/// Contract for objects that respond to a back request, reporting the outcome as a bool.
/// </summary>
public interface IBack
{
	bool OnBack();
}
