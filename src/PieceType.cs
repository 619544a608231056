/// <summary>
/// Clothing piece categories: hair, shirt, trousers and shoes, valued zero to three.
/// </summary>
public enum PieceType
{
    Hair,
    Shirt,
    Trousers,
    Shoes
}
