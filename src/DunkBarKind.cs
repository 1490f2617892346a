/// <summary>
/// Two kinds of dunk bar: a header and a controller.
/// </summary>
public enum DunkBarKind {
	Header,
	Controller
}
