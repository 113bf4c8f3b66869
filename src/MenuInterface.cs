/// <summary>
/// The contract of every screen MenuManager stacks: OnShow when it comes on top (again), OnHide
/// when it is covered or popped, OnUpdate every frame while it is on top.
/// </summary>
public interface MenuInterface
{
	void OnShow();
	void OnHide();
	void OnUpdate();
}
