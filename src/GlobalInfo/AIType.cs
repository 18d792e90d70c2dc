namespace GlobalInfo{
    /// <summary>
    /// The kinds of enemy that AIBehaviour drives; each picks its branch in Start, Update,
    /// CheckObjective and OnDamage.
    /// </summary>
    public enum AIType{
        BombBodyGuarder,
        BombCarrier,
        RoadHunter,
        MarinePatrol,
        TerrorSitCover,
        TerrorStandCover,
        TerrorStand,
        Sniper,
        MarineGuarder,
        Butcher,
        TerrorRunner,
        TerrorHidden,
        Crawler,
        Peasant,
        TerrorFighter
    }
}
