/// <summary>
/// A pooled effect whose pool is created on the first Create; each frame it shrinks by 5%, rotates
/// and slows by 20%, removing itself below scale 0.01, about 90 frames from scale 1.
/// </summary>
public class StarParticle : Token
{
    public static TokenMgr<StarParticle> Manager = null;
    public static StarParticle Create(float posX, float posY, float dir = 0, float speed = 10)
    {
        if (Manager == null)
        {
            Manager = new TokenMgr<StarParticle>("Effect/StarParticle", 256);
        }
        StarParticle star = Manager.Launch(posX, posY, dir, speed);
        return star;
    }

    void Update()
    {
        Scale *= 0.95f;
        Rotate(15);
        Velocity *= 0.8f;
        if (Scale <= 0.01f)
        {
            Remove();
        }
    }
}
