namespace Polenter.ListViewControllers
{
    /// <summary>
    /// handles an event that carries a <see cref="ListItemWrapperEventArgs{T}"/>,
    /// such as CreatingListViewItem
    /// </summary>
    /// <typeparam name="T">type of objects stored in the list</typeparam>
    public delegate void ListItemWrapperEventHandler<T>(object sender, ListItemWrapperEventArgs<T> e);
}
