/// <summary>
/// Product identifiers with explicit, non-contiguous integer values, so casting other integers
/// produces unnamed values.
/// </summary>
public enum ProductName
{
	cat_coin1 = 20,
	cat_gfitcoin = 40,
	cat_coin2 = 45,
	cat_coin3 = 80
}
