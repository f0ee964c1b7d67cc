namespace Utils.Classes
{
    /// <summary>
    /// Ação que o método Gravar das classes de dados executa sobre a linha recebida.
    /// </summary>
    public enum AcoesPagina
    {
        Incluir,
        Alterar,
        Excluir
    }
}
