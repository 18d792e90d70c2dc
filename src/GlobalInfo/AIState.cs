namespace GlobalInfo{
    /// <summary>
    /// An enemy's state, held in AIBehaviour.currentAIState; no script names a state yet.
    /// </summary>
    public enum AIState{
    }
}
