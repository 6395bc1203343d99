/// <summary>
/// 武器データ（UnitDataの武器リストの型。まだ中身はない）
/// </summary>
public class WeaponData
{
}
