/// <summary>
/// Contract for anything that takes damage; InteractableObject implements it by lowering HP.
/// </summary>
public interface IDamagable
{
    void TakeDamage(float damage);
}
