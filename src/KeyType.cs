/// <summary>
/// The key a door needs; iron doors need none and special doors never open.
/// </summary>
public enum KeyType {
    yellow,
    blue,
    red,
    iron,
    special
}
