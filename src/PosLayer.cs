/// <summary>
/// Three depth layers numbered from back to front, 0 to 2.
/// </summary>
enum PosLayer
{
    back = 0,
    middle = 1,
    front = 2,
}
