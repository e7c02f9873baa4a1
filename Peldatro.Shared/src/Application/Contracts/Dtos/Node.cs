using System.Collections.Generic;

namespace Peldatro.Shared.Application.Contracts.Dtos;

/// <summary>
/// A node of a tree (menus, roles), with its children.
/// </summary>
public class Node<T>
{
    public T Id { get; set; }

    public string Name { get; set; }

    public bool IsSelected { get; set; }

    public List<Node<T>> Children { get; set; }
}
