/*
 * Object-based delegates: a three-argument action, a one-argument mapper and a pair handler.
 */
namespace XamlBindings;

internal delegate void ObjectTripleAction(object p0, object p1, object p2);

internal delegate object ObjectMapper(object p0);

internal delegate void ObjectPairHandler(object p0, object p1);
