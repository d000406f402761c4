/// <summary>
/// The three uniforms a character can wear, plus None.
/// </summary>
public enum CharacterUniformId {
    None,
    Uniform1,
    Uniform2,
    Uniform3
}
