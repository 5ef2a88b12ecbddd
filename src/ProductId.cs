/// <summary>
/// Store product identifiers, where NoAds is the only value.
/// </summary>
public enum ProductId
{ 
    NoAds = 0
}
