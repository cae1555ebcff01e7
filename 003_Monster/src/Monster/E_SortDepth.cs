namespace Monster
{
    /// <summary>
    /// Draw order of UI, sprite and particle layers (JoyUIDepth.sortDepth, stored in prefabs).
    /// </summary>
    public enum E_SortDepth
    {
        UIParticle = 0,
        UIParticleSprite = 1,
        UISprite = 2,
        UISpriteParticle = 3,
        SpriteUI = 4,
        SpriteUIParticle = 5,
        SpriteParticle = 6,
        SpriteParticleUI = 7,
        ParticleUI = 8,
        ParticleUISprite = 9,
        ParticleSprite = 10,
        ParticleSpriteUI = 11,
    }
}
