/*
 * Field attribute, allowed at most once per field, carrying a name that GetAtributeName returns
 * unchanged.
 */
using System;

[AttributeUsage ( AttributeTargets.Field, AllowMultiple = false )]
public class MapAtributeToVariable : Attribute {
    String atributeName;

    public MapAtributeToVariable ( String atributeName ) {
        this.atributeName = atributeName;
    }

    public String GetAtributeName () {
        return (atributeName);
    }
}
