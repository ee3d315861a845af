/// <summary>
/// Categories a resource can belong to; Unknown has value zero.
/// </summary>
public enum ResourceTypes
{
    Unknown,
    Hat = 10,
    Accessories = 20,
    Shirt = 30,
    Shoes = 50
}
