// A small stand-in for EntityFramework6.Npgsql (EF6's PostgreSQL provider, not served by NuGet),
// written for this project. It turns EF6's command trees into PostgreSQL SQL on an NpgsqlCommand.
//
// How queries are rendered: every relational node (Scan, Filter, Project, Join, Apply, Sort, Limit,
// Skip, GroupBy, Distinct, UnionAll) becomes one SELECT whose output columns are the node's element
// type flattened (a nested row column gets the name of its path, e.g. "Extent1_ID"). A parent uses it
// as a derived table "(SELECT ...) AS "varName"". Order is not kept through derived tables, so a Sort
// adds its keys as extra ("hidden") output columns; nodes that keep order carry them up, and the
// nodes whose result depends on order (Limit, Skip, Element and the outermost SELECT) put ORDER BY
// in their own SELECT. Constants go out as parameters; identifiers are always double-quoted.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Common.CommandTrees.ExpressionBuilder;
using System.Data.Entity.Core.Metadata.Edm;
using System.Linq;
using System.Text;
using NpgsqlTypes;

namespace Npgsql
{
    internal sealed class SqlGenerator
    {
        /// <summary>A rendered relational node: its SQL, its visible columns and the hidden columns that carry its order.</summary>
        sealed class Frame
        {
            public string Sql;       // a SELECT statement, or a quoted table name when IsTable
            public bool IsTable;
            public readonly List<Col> Cols = new List<Col>();
            public readonly List<Col> Order = new List<Col>(); // hidden output columns, in sort order
            public string Source { get { return IsTable ? Sql : "(" + Sql + ")"; } }
        }

        sealed class Col
        {
            public string Path;  // property path in the element type, e.g. "Extent1.ID" ("" for a primitive element)
            public string Alias; // column name in the SELECT
            public bool Desc;    // for the hidden order columns
        }

        sealed class Scope
        {
            public string Var, Alias; // Alias null: columns are written bare (INSERT/UPDATE/DELETE)
            public Frame Frame;
        }

        readonly NpgsqlCommand _command = new NpgsqlCommand();
        readonly List<Scope> _scopes = new List<Scope>();
        int _counter;
        bool _dml;

        public static NpgsqlCommand Generate(DbCommandTree tree)
        {
            var g = new SqlGenerator();
            g._command.CommandType = CommandType.Text;
            foreach (var p in tree.Parameters)
            {
                var np = new NpgsqlParameter { ParameterName = p.Key };
                if (p.Value.EdmType is PrimitiveType pt && NpgsqlServices.TryGetNpgsqlDbType(pt.PrimitiveTypeKind, out var t))
                    np.NpgsqlDbType = t;
                g._command.Parameters.Add(np);
            }
            if (tree is DbQueryCommandTree q) g._command.CommandText = g.Rel(q.Query, true).Sql;
            else if (tree is DbInsertCommandTree i) g._command.CommandText = g.Insert(i);
            else if (tree is DbUpdateCommandTree u) g._command.CommandText = g.Update(u);
            else if (tree is DbDeleteCommandTree d) g._command.CommandText = g.Delete(d);
            else throw new NotSupportedException("Command tree " + tree.GetType().Name + " is not supported by this provider.");
            return g._command;
        }

        // ---------------------------------------------------------------- INSERT / UPDATE / DELETE

        string Insert(DbInsertCommandTree tree)
        {
            var table = BindTarget(tree.Target);
            var sets = tree.SetClauses.Cast<DbSetClause>().ToList();
            var sql = "INSERT INTO " + table + (sets.Count == 0 ? " DEFAULT VALUES"
                : " (" + string.Join(", ", sets.Select(s => Q(((DbPropertyExpression)s.Property).Property.Name)))
                + ") VALUES (" + string.Join(", ", sets.Select(s => Sql(s.Value))) + ")");
            return sql + Returning(tree.Returning);
        }

        string Update(DbUpdateCommandTree tree)
        {
            var table = BindTarget(tree.Target);
            var sets = tree.SetClauses.Cast<DbSetClause>()
                .Select(s => Q(((DbPropertyExpression)s.Property).Property.Name) + " = " + Sql(s.Value)).ToList();
            if (sets.Count == 0)
            {   // EF asks for an update with nothing to set when it only wants the row checked or read back.
                var key = ((DbScanExpression)tree.Target.Expression).Target.ElementType.KeyMembers[0].Name;
                sets.Add(Q(key) + " = " + Q(key));
            }
            return "UPDATE " + table + " SET " + string.Join(", ", sets) + " WHERE " + Sql(tree.Predicate) + Returning(tree.Returning);
        }

        string Delete(DbDeleteCommandTree tree)
        {
            var table = BindTarget(tree.Target);
            return "DELETE FROM " + table + " WHERE " + Sql(tree.Predicate);
        }

        string BindTarget(DbExpressionBinding target)
        {
            _dml = true;
            var frame = Scan(((DbScanExpression)target.Expression).Target);
            _scopes.Add(new Scope { Var = target.VariableName, Alias = null, Frame = frame });
            return frame.Sql;
        }

        string Returning(DbExpression returning)
        {
            if (returning == null) return "";
            var row = (DbNewInstanceExpression)returning;
            var props = ((RowType)row.ResultType.EdmType).Properties;
            return " RETURNING " + string.Join(", ", row.Arguments.Select((a, i) => Sql(a) + " AS " + Q(props[i].Name)));
        }

        // ---------------------------------------------------------------- relational nodes

        Frame Rel(DbExpression e, bool top = false)
        {
            switch (e.ExpressionKind)
            {
                case DbExpressionKind.Scan: return Scan(((DbScanExpression)e).Target);
                case DbExpressionKind.Filter:
                {
                    var f = (DbFilterExpression)e;
                    var input = Push(f.Input);
                    var where = Sql(f.Predicate);
                    var frame = new Frame();
                    var select = PassThrough(input, frame, !top);
                    Pop();
                    frame.Sql = "SELECT " + select + " FROM " + From(input) + " WHERE " + where + (top ? OrderBy(input) : "");
                    return frame;
                }
                case DbExpressionKind.Project:
                {
                    var p = (DbProjectExpression)e;
                    var input = Push(p.Input);
                    var frame = new Frame();
                    var items = new List<string>();
                    foreach (var item in Expand(p.Projection, ""))
                        items.Add(item.Value + " AS " + Q(AddCol(frame.Cols, item.Key)));
                    if (!top) items.AddRange(CarryOrder(input, frame));
                    Pop();
                    frame.Sql = "SELECT " + string.Join(", ", items) + " FROM " + From(input) + (top ? OrderBy(input) : "");
                    return frame;
                }
                case DbExpressionKind.Sort:
                case DbExpressionKind.Skip:
                {
                    var skip = e as DbSkipExpression;
                    var binding = skip != null ? skip.Input : ((DbSortExpression)e).Input;
                    var keys = skip != null ? skip.SortOrder : ((DbSortExpression)e).SortOrder;
                    var input = Push(binding);
                    var frame = new Frame();
                    var select = PassThrough(input, frame, false);
                    var orderBy = new List<string>();
                    foreach (var k in keys)
                    {
                        var sql = Sql(k.Expression);
                        orderBy.Add(sql + Direction(!k.Ascending));
                        if (!top)
                        {
                            var col = new Col { Alias = "_o" + (++_counter), Desc = !k.Ascending };
                            frame.Order.Add(col);
                            select += ", " + sql + " AS " + Q(col.Alias);
                        }
                    }
                    Pop();
                    frame.Sql = "SELECT " + select + " FROM " + From(input)
                        + (top || skip != null ? " ORDER BY " + string.Join(", ", orderBy) : "")
                        + (skip != null ? " OFFSET " + Count(skip.Count) : "");
                    return frame;
                }
                case DbExpressionKind.Limit:
                {
                    var l = (DbLimitExpression)e;
                    var input = Push(Rel(l.Argument), null);
                    var frame = new Frame();
                    var select = PassThrough(input, frame, !top);
                    Pop();
                    frame.Sql = "SELECT " + select + " FROM " + From(input) + OrderBy(input) + " LIMIT " + Count(l.Limit);
                    return frame;
                }
                case DbExpressionKind.InnerJoin:
                case DbExpressionKind.LeftOuterJoin:
                case DbExpressionKind.FullOuterJoin:
                {
                    var j = (DbJoinExpression)e;
                    var left = Push(j.Left);
                    var right = Push(j.Right);
                    var frame = new Frame();
                    var select = Nest(left, frame) + ", " + Nest(right, frame);
                    var on = Sql(j.JoinCondition);
                    Pop(); Pop();
                    var kind = e.ExpressionKind == DbExpressionKind.InnerJoin ? " INNER JOIN "
                        : e.ExpressionKind == DbExpressionKind.LeftOuterJoin ? " LEFT OUTER JOIN " : " FULL OUTER JOIN ";
                    frame.Sql = "SELECT " + select + " FROM " + From(left) + kind + From(right) + " ON " + on;
                    return frame;
                }
                case DbExpressionKind.CrossJoin:
                {
                    var c = (DbCrossJoinExpression)e;
                    var inputs = c.Inputs.Select(b => Push(b)).ToList();
                    var frame = new Frame();
                    var select = string.Join(", ", inputs.Select(s => Nest(s, frame)));
                    foreach (var unused in inputs) Pop();
                    frame.Sql = "SELECT " + select + " FROM " + string.Join(" CROSS JOIN ", inputs.Select(From));
                    return frame;
                }
                case DbExpressionKind.CrossApply:
                case DbExpressionKind.OuterApply:
                {
                    var a = (DbApplyExpression)e;
                    var input = Push(a.Input);
                    var apply = Push(a.Apply); // rendered with the input in scope: a LATERAL derived table
                    var frame = new Frame();
                    var select = Nest(input, frame) + ", " + Nest(apply, frame);
                    Pop(); Pop();
                    var lateral = apply.Frame.IsTable ? "" : "LATERAL ";
                    frame.Sql = "SELECT " + select + " FROM " + From(input)
                        + (e.ExpressionKind == DbExpressionKind.CrossApply
                            ? " CROSS JOIN " + lateral + From(apply)
                            : " LEFT JOIN " + lateral + From(apply) + " ON TRUE");
                    return frame;
                }
                case DbExpressionKind.GroupBy:
                {
                    var g = (DbGroupByExpression)e;
                    var input = Push(g.Input.Expression, g.Input.VariableName);
                    _scopes.Add(new Scope { Var = g.Input.GroupVariableName, Alias = input.Alias, Frame = input.Frame });
                    var props = ((RowType)((CollectionType)g.ResultType.EdmType).TypeUsage.EdmType).Properties;
                    var frame = new Frame();
                    var items = new List<string>();
                    var groupBy = new List<string>();
                    int i = 0;
                    foreach (var k in g.Keys)
                    {
                        var sql = Sql(k);
                        groupBy.Add(sql);
                        items.Add(sql + " AS " + Q(AddCol(frame.Cols, props[i++].Name)));
                    }
                    foreach (var agg in g.Aggregates)
                        items.Add(Aggregate(agg) + " AS " + Q(AddCol(frame.Cols, props[i++].Name)));
                    Pop(); Pop();
                    frame.Sql = "SELECT " + string.Join(", ", items) + " FROM " + From(input)
                        + (groupBy.Count > 0 ? " GROUP BY " + string.Join(", ", groupBy) : "");
                    return frame;
                }
                case DbExpressionKind.Distinct:
                {
                    var input = Push(Rel(((DbDistinctExpression)e).Argument), null);
                    var frame = new Frame();
                    var select = PassThrough(input, frame, false);
                    Pop();
                    frame.Sql = "SELECT DISTINCT " + select + " FROM " + From(input);
                    return frame;
                }
                case DbExpressionKind.UnionAll:
                {
                    var u = (DbUnionAllExpression)e;
                    var left = Push(Rel(u.Left), null);
                    var frame = new Frame();
                    var l = PassThrough(left, frame, false);
                    Pop();
                    var right = Push(Rel(u.Right), null);
                    var r = string.Join(", ", right.Frame.Cols.Select((c, i) => Ref(right, c) + " AS " + Q(frame.Cols[i].Alias)));
                    Pop();
                    frame.Sql = "SELECT " + l + " FROM " + From(left) + " UNION ALL SELECT " + r + " FROM " + From(right);
                    return frame;
                }
                case DbExpressionKind.NewInstance: // a collection built in place, e.g. EF's single-row table { 1 }
                {
                    var n = (DbNewInstanceExpression)e;
                    var frame = new Frame();
                    var rows = new List<string>();
                    foreach (var arg in n.Arguments)
                    {
                        var items = Expand(arg, "");
                        if (frame.Cols.Count == 0) foreach (var item in items) AddCol(frame.Cols, item.Key);
                        rows.Add("SELECT " + string.Join(", ", items.Select((item, i) => item.Value + " AS " + Q(frame.Cols[i].Alias))));
                    }
                    if (rows.Count == 0) throw new NotSupportedException("An empty collection is not supported by this provider.");
                    frame.Sql = string.Join(" UNION ALL ", rows);
                    return frame;
                }
                // Intersect, Except and other kinds not listed above throw in this stub, while the
                // real provider renders INTERSECT and EXCEPT.
                default:
                    throw new NotSupportedException("Expression " + e.ExpressionKind + " is not supported as a relational node by this provider.");
            }
        }

        Frame Scan(EntitySetBase set)
        {
            var frame = new Frame();
            var es = set as EntitySet;
            if (es != null && !string.IsNullOrEmpty(es.DefiningQuery)) frame.Sql = es.DefiningQuery;
            else
            {
                frame.IsTable = true;
                var schema = es != null ? es.Schema : null;
                frame.Sql = (string.IsNullOrEmpty(schema) ? "" : Q(schema) + ".") + Q(es != null && es.Table != null ? es.Table : set.Name);
            }
            foreach (var p in set.ElementType.Members.OfType<EdmProperty>()) frame.Cols.Add(new Col { Path = p.Name, Alias = p.Name });
            return frame;
        }

        Scope Push(DbExpressionBinding b)
        {
            return Push(b.Expression, b.VariableName);
        }

        Scope Push(DbExpression input, string var)
        {
            return Push(Rel(input), var);
        }

        Scope Push(Frame frame, string var)
        {
            var s = new Scope { Var = var, Alias = var ?? "_t" + (++_counter), Frame = frame };
            _scopes.Add(s);
            return s;
        }

        void Pop()
        {
            _scopes.RemoveAt(_scopes.Count - 1);
        }

        static string From(Scope s)
        {
            return s.Frame.Source + " AS " + Q(s.Alias);
        }

        static string Ref(Scope s, Col c)
        {
            return s.Alias == null ? Q(c.Alias) : Q(s.Alias) + "." + Q(c.Alias);
        }

        /// <summary>Selects the input's columns unchanged; with keepOrder also its hidden order columns.</summary>
        static string PassThrough(Scope input, Frame frame, bool keepOrder)
        {
            var items = new List<string>();
            foreach (var c in input.Frame.Cols)
            {
                frame.Cols.Add(new Col { Path = c.Path, Alias = c.Alias });
                items.Add(Ref(input, c) + " AS " + Q(c.Alias));
            }
            if (keepOrder)
                foreach (var c in input.Frame.Order)
                {
                    frame.Order.Add(c);
                    items.Add(Ref(input, c) + " AS " + Q(c.Alias));
                }
            return items.Count == 0 ? "1" : string.Join(", ", items);
        }

        /// <summary>Carries the input's order up through a projection, as new hidden columns.</summary>
        IEnumerable<string> CarryOrder(Scope input, Frame frame)
        {
            foreach (var c in input.Frame.Order)
            {
                var col = new Col { Alias = "_o" + (++_counter), Desc = c.Desc };
                frame.Order.Add(col);
                yield return Ref(input, c) + " AS " + Q(col.Alias);
            }
        }

        /// <summary>Selects a join or apply input's columns as nested columns "var.path" of the result.</summary>
        static string Nest(Scope input, Frame frame)
        {
            var items = new List<string>();
            foreach (var c in input.Frame.Cols)
                items.Add(Ref(input, c) + " AS " + Q(AddCol(frame.Cols, Join(input.Var, c.Path))));
            return string.Join(", ", items);
        }

        static string OrderBy(Scope input)
        {
            if (input.Frame.Order.Count == 0) return "";
            return " ORDER BY " + string.Join(", ", input.Frame.Order.Select(c => Ref(input, c) + Direction(c.Desc)));
        }

        // SQL Server, which the application was written against, sorts NULL as the lowest value.
        static string Direction(bool desc)
        {
            return desc ? " DESC NULLS LAST" : " ASC NULLS FIRST";
        }

        string Count(DbExpression e)
        {
            var c = e as DbConstantExpression;
            return c != null ? Convert.ToInt64(c.Value).ToString(System.Globalization.CultureInfo.InvariantCulture) : Sql(e);
        }

        /// <summary>Adds a column for a path, with an alias that is unique in the frame and short enough for PostgreSQL.</summary>
        static string AddCol(List<Col> cols, string path)
        {
            var alias = path.Length == 0 ? "v" : path.Replace('.', '_');
            if (alias.Length > 60 || cols.Any(c => c.Alias == alias)) alias = "c" + cols.Count;
            while (cols.Any(c => c.Alias == alias)) alias = "_" + alias;
            cols.Add(new Col { Path = path, Alias = alias });
            return alias;
        }

        static string Join(string prefix, string name)
        {
            return prefix.Length == 0 ? name : name.Length == 0 ? prefix : prefix + "." + name;
        }

        /// <summary>Flattens an expression of row, entity or primitive type into (path, SQL) columns.</summary>
        List<KeyValuePair<string, string>> Expand(DbExpression e, string prefix)
        {
            var result = new List<KeyValuePair<string, string>>();
            if (e.ResultType.EdmType is PrimitiveType)
            {
                result.Add(new KeyValuePair<string, string>(prefix, Sql(e)));
                return result;
            }
            var structural = e.ResultType.EdmType as StructuralType;
            if (e.ExpressionKind == DbExpressionKind.NewInstance && structural != null)
            {
                var args = ((DbNewInstanceExpression)e).Arguments;
                var members = Members(structural);
                for (int i = 0; i < args.Count; i++) result.AddRange(Expand(args[i], Join(prefix, members[i].Name)));
                return result;
            }
            if (e.ExpressionKind == DbExpressionKind.Null && structural != null)
            {
                foreach (var m in Members(structural)) result.AddRange(Expand(m.TypeUsage.Null(), Join(prefix, m.Name)));
                return result;
            }
            string var, path;
            if (TryChain(e, out var, out path))
            {
                var scope = Find(var);
                foreach (var c in scope.Frame.Cols)
                    if (path.Length == 0 || c.Path == path || c.Path.StartsWith(path + ".", StringComparison.Ordinal))
                        result.Add(new KeyValuePair<string, string>(Join(prefix, c.Path.Substring(path.Length).TrimStart('.')), Ref(scope, c)));
                return result;
            }
            throw new NotSupportedException("Expression " + e.ExpressionKind + " of type " + e.ResultType.EdmType.Name + " cannot be projected by this provider.");
        }

        static List<EdmMember> Members(StructuralType t)
        {
            var row = t as RowType;
            if (row != null) return row.Properties.Cast<EdmMember>().ToList();
            var entity = t as EntityType;
            if (entity != null) return entity.Properties.Cast<EdmMember>().ToList();
            return t.Members.ToList();
        }

        static bool TryChain(DbExpression e, out string var, out string path)
        {
            var v = e as DbVariableReferenceExpression;
            if (v != null) { var = v.VariableName; path = ""; return true; }
            var p = e as DbPropertyExpression;
            if (p != null && p.Instance != null && TryChain(p.Instance, out var, out path))
            {
                path = Join(path, p.Property.Name);
                return true;
            }
            var = path = null;
            return false;
        }

        Scope Find(string var)
        {
            for (int i = _scopes.Count - 1; i >= 0; i--)
                if (_scopes[i].Var == var) return _scopes[i];
            throw new InvalidOperationException("Variable '" + var + "' is not in scope.");
        }

        // ---------------------------------------------------------------- scalar expressions

        string Sql(DbExpression e)
        {
            switch (e.ExpressionKind)
            {
                case DbExpressionKind.Constant:
                    return Parameter(((DbConstantExpression)e).Value, e.ResultType);
                case DbExpressionKind.Null:
                    return _dml ? "NULL" : "CAST(NULL AS " + StoreType(e.ResultType) + ")";
                case DbExpressionKind.ParameterReference:
                    return "@" + ((DbParameterReferenceExpression)e).ParameterName;
                case DbExpressionKind.VariableReference:
                case DbExpressionKind.Property:
                {
                    string var, path;
                    if (!TryChain(e, out var, out path))
                        throw new NotSupportedException("A property of " + ((DbPropertyExpression)e).Instance.ExpressionKind + " is not supported by this provider.");
                    var scope = Find(var);
                    var col = scope.Frame.Cols.FirstOrDefault(c => c.Path == path);
                    if (col == null) throw new InvalidOperationException("Column '" + path + "' of '" + var + "' is not known.");
                    return Ref(scope, col);
                }
                case DbExpressionKind.Equals: return Binary(e, " = ");
                case DbExpressionKind.NotEquals: return Binary(e, " <> ");
                case DbExpressionKind.LessThan: return Binary(e, " < ");
                case DbExpressionKind.LessThanOrEquals: return Binary(e, " <= ");
                case DbExpressionKind.GreaterThan: return Binary(e, " > ");
                case DbExpressionKind.GreaterThanOrEquals: return Binary(e, " >= ");
                case DbExpressionKind.And: return Binary(e, " AND ");
                case DbExpressionKind.Or: return Binary(e, " OR ");
                case DbExpressionKind.Plus: return Binary(e, " + ");
                case DbExpressionKind.Minus: return Binary(e, " - ");
                case DbExpressionKind.Multiply: return Binary(e, " * ");
                case DbExpressionKind.Divide: return Binary(e, " / ");
                case DbExpressionKind.Modulo: return Binary(e, " % ");
                case DbExpressionKind.UnaryMinus: return "(-" + Sql(((DbArithmeticExpression)e).Arguments[0]) + ")";
                case DbExpressionKind.Not: return "(NOT " + Sql(((DbNotExpression)e).Argument) + ")";
                case DbExpressionKind.IsNull: return "(" + Sql(((DbIsNullExpression)e).Argument) + " IS NULL)";
                case DbExpressionKind.Cast:
                    return "CAST(" + Sql(((DbCastExpression)e).Argument) + " AS " + StoreType(e.ResultType) + ")";
                case DbExpressionKind.Case:
                {
                    var c = (DbCaseExpression)e;
                    var sb = new StringBuilder("CASE");
                    for (int i = 0; i < c.When.Count; i++) sb.Append(" WHEN ").Append(Sql(c.When[i])).Append(" THEN ").Append(Sql(c.Then[i]));
                    return sb.Append(" ELSE ").Append(Sql(c.Else)).Append(" END").ToString();
                }
                case DbExpressionKind.Like:
                {
                    var l = (DbLikeExpression)e;
                    return "(" + Sql(l.Argument) + " LIKE " + Sql(l.Pattern)
                        + (l.Escape.ExpressionKind == DbExpressionKind.Null ? "" : " ESCAPE " + Sql(l.Escape)) + ")";
                }
                case DbExpressionKind.In:
                {
                    var i = (DbInExpression)e;
                    return "(" + Sql(i.Item) + " IN (" + string.Join(", ", i.List.Select(Sql)) + "))";
                }
                case DbExpressionKind.Function: return Function((DbFunctionExpression)e);
                case DbExpressionKind.Element:
                {
                    var input = Push(Rel(((DbElementExpression)e).Argument), null);
                    if (input.Frame.Cols.Count != 1) throw new NotSupportedException("Element of a row is not supported by this provider.");
                    var sql = "(SELECT " + Ref(input, input.Frame.Cols[0]) + " FROM " + From(input) + OrderBy(input) + " LIMIT 1)";
                    Pop();
                    return sql;
                }
                case DbExpressionKind.IsEmpty:
                {
                    var input = Push(Rel(((DbIsEmptyExpression)e).Argument), null);
                    var sql = "(NOT EXISTS (SELECT 1 FROM " + From(input) + "))";
                    Pop();
                    return sql;
                }
                default:
                    throw new NotSupportedException("Expression " + e.ExpressionKind + " is not supported by this provider.");
            }
        }

        string Binary(DbExpression e, string op)
        {
            DbExpression l, r;
            var b = e as DbBinaryExpression;
            if (b != null) { l = b.Left; r = b.Right; }
            else { var a = (DbArithmeticExpression)e; l = a.Arguments[0]; r = a.Arguments[1]; }
            return "(" + Sql(l) + op + Sql(r) + ")";
        }

        string Function(DbFunctionExpression f)
        {
            var args = f.Arguments.Select(Sql).ToList();
            if (f.Function.NamespaceName != "Edm")
                return f.Function.Name + "(" + string.Join(", ", args) + ")"; // a store function of the SSDL
            switch (f.Function.Name)
            {
                case "Trim": return "trim(" + args[0] + ")";
                case "LTrim": return "ltrim(" + args[0] + ")";
                case "RTrim": return "rtrim(" + args[0] + ")";
                case "ToLower": return "lower(" + args[0] + ")";
                case "ToUpper": return "upper(" + args[0] + ")";
                case "Length": return "CAST(char_length(" + args[0] + ") AS int4)";
                case "Concat": return "(" + args[0] + " || " + args[1] + ")";
                case "CurrentDateTime": return "LOCALTIMESTAMP";
                // Only these eight canonical functions are translated in this stub; the real
                // provider also handles others such as Substring, IndexOf, Year and AddDays, which
                // throw NotSupportedException here.
                default: throw new NotSupportedException("Canonical function Edm." + f.Function.Name + " is not supported by this provider.");
            }
        }

        string Aggregate(DbAggregate aggregate)
        {
            var a = aggregate as DbFunctionAggregate;
            if (a == null) throw new NotSupportedException("Aggregate " + aggregate.GetType().Name + " is not supported by this provider.");
            string name;
            switch (a.Function.Name)
            {
                case "Count": case "BigCount": name = "count"; break;
                case "Sum": name = "sum"; break;
                case "Max": name = "max"; break;
                case "Min": name = "min"; break;
                case "Avg": name = "avg"; break;
                default: throw new NotSupportedException("Aggregate Edm." + a.Function.Name + " is not supported by this provider.");
            }
            // PostgreSQL widens count and sum (to int8 / numeric); EF reads the type of the tree.
            return "CAST(" + name + "(" + (a.Distinct ? "DISTINCT " : "") + Sql(a.Arguments[0]) + ") AS " + StoreType(a.ResultType) + ")";
        }

        string Parameter(object value, TypeUsage type)
        {
            var p = new NpgsqlParameter { ParameterName = "p" + _command.Parameters.Count, Value = value ?? DBNull.Value };
            if (type.EdmType is PrimitiveType pt && NpgsqlServices.TryGetNpgsqlDbType(pt.PrimitiveTypeKind, out var t))
                p.NpgsqlDbType = t;
            _command.Parameters.Add(p);
            return "@" + p.ParameterName;
        }

        /// <summary>
        /// Guid and DateTimeOffset have no mapping in this stub and throw, unlike the real
        /// provider, which maps them to uuid and timestamptz.
        /// </summary>
        static string StoreType(TypeUsage type)
        {
            var pt = type.EdmType as PrimitiveType;
            switch (pt == null ? (PrimitiveTypeKind?)null : pt.PrimitiveTypeKind)
            {
                case PrimitiveTypeKind.Int32: return "int4";
                case PrimitiveTypeKind.Int64: return "int8";
                case PrimitiveTypeKind.Int16: return "int2";
                case PrimitiveTypeKind.String: return "text";
                case PrimitiveTypeKind.DateTime: return "timestamp";
                case PrimitiveTypeKind.Boolean: return "bool";
                case PrimitiveTypeKind.Binary: return "bytea";
                case PrimitiveTypeKind.Decimal: return "numeric";
                case PrimitiveTypeKind.Double: return "float8";
                case PrimitiveTypeKind.Single: return "float4";
                default: throw new NotSupportedException("Type " + type.EdmType.Name + " has no PostgreSQL type in this provider.");
            }
        }

        static string Q(string identifier)
        {
            return "\"" + identifier.Replace("\"", "\"\"") + "\"";
        }
    }
}
