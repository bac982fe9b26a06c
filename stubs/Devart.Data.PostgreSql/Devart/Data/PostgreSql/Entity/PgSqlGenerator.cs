// Stand-in for the SQL generation of Devart's Entity Framework 6 provider for PostgreSQL: turns Entity Framework
// command trees (queries, insert/update/delete) into PostgreSQL text. Each relational node becomes a sub-select
// whose columns are named c0..cN; values are sent as parameters, or written as literals for migration scripts.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Globalization;
using System.Linq;
using System.Text;
using Npgsql;

namespace Devart.Data.PostgreSql.Entity
{
    /// <summary>
    /// Each relational node becomes a Rel: a FROM text plus parallel Keys (flattened member paths,
    /// "" for a primitive) and Cols (the column holding each path: property names for a table,
    /// c0..cN for a sub-select). A binding's variable maps in _vars to its alias and Rel, and Val
    /// resolves variable and property references through that map, so BindVar must run before the
    /// binding's predicate, sort keys or projection are turned into text. Aliases t0, t1, … come
    /// from one counter per instance. Constants become parameters p0, p1, … when a parameter list
    /// was given; otherwise Literal writes them into the text. Unsupported nodes throw
    /// NotSupportedException.
    /// </summary>
    internal class PgSqlGenerator
    {
        /// <summary>A FROM item: a table or a sub-select, with the column holding each flattened member path.</summary>
        private class Rel
        {
            public string From;
            public List<string> Keys = new List<string>();
            public List<string> Cols = new List<string>();
        }

        private readonly DbProviderManifest _manifest;
        private readonly List<NpgsqlParameter> _parameters;
        private readonly Dictionary<string, KeyValuePair<string, Rel>> _vars = new Dictionary<string, KeyValuePair<string, Rel>>();
        private int _aliasCount;

        /// <param name="parameters">Receives one parameter per constant; when null, constants are written as literals.</param>
        public PgSqlGenerator(DbProviderManifest manifest, List<NpgsqlParameter> parameters)
        {
            _manifest = manifest;
            _parameters = parameters;
        }

        public static string Quote(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";

        /// <summary>The table of an entity set; the default schema "dbo" of the model maps to the search path.</summary>
        public static string TableName(EntitySetBase set)
        {
            string table = set.MetadataProperties.Contains("Table") ? set.MetadataProperties["Table"].Value as string : null;
            string schema = set.MetadataProperties.Contains("Schema") ? set.MetadataProperties["Schema"].Value as string : null;
            return TableName(schema, table ?? set.Name);
        }

        public static string TableName(string schema, string table) =>
            string.IsNullOrEmpty(schema) || schema == "dbo" ? Quote(table) : Quote(schema) + "." + Quote(table);

        public string Generate(DbCommandTree tree)
        {
            switch (tree)
            {
                case DbQueryCommandTree query:
                    var rel = Coll(query.Query);
                    string alias = NewAlias();
                    return "SELECT " + string.Join(", ", rel.Keys.Select((k, i) => alias + "." + Quote(rel.Cols[i]) + " AS " + Quote(k.Length == 0 ? "C" + i : k)))
                        + " FROM " + rel.From + " AS " + alias;
                case DbInsertCommandTree insert:
                    return Insert(insert);
                case DbUpdateCommandTree update:
                    return Update(update);
                case DbDeleteCommandTree delete:
                    return Delete(delete);
                default:
                    throw new NotSupportedException("Command tree " + tree.GetType().Name + " is not supported by the PostgreSQL provider.");
            }
        }

        #region Modification commands
        private string Bind(DbExpressionBinding target)
        {
            var table = ((DbScanExpression)target.Expression).Target;
            var rel = new Rel { From = TableName(table) };
            foreach (var member in ((EntityType)table.ElementType).Properties)
            {
                rel.Keys.Add(member.Name);
                rel.Cols.Add(member.Name);
            }
            _vars[target.VariableName] = new KeyValuePair<string, Rel>(rel.From, rel);
            return rel.From;
        }

        private string Insert(DbInsertCommandTree tree)
        {
            string table = Bind(tree.Target);
            var clauses = tree.SetClauses.Cast<DbSetClause>().ToList();
            var sql = new StringBuilder("INSERT INTO " + table);
            if (clauses.Count == 0)
            {
                sql.Append(" DEFAULT VALUES");
            }
            else
            {
                sql.Append(" (" + string.Join(", ", clauses.Select(c => Quote(((DbPropertyExpression)c.Property).Property.Name))) + ")");
                sql.Append(" VALUES (" + string.Join(", ", clauses.Select(c => Scalar(c.Value))) + ")");
            }
            return sql + Returning(tree.Returning);
        }

        private string Update(DbUpdateCommandTree tree)
        {
            string table = Bind(tree.Target);
            var clauses = tree.SetClauses.Cast<DbSetClause>().ToList();
            string sets = clauses.Count == 0
                // A row that only has to be checked still gets an UPDATE, so the affected row count is reported.
                ? Quote(((EntityType)((DbScanExpression)tree.Target.Expression).Target.ElementType).KeyMembers[0].Name) + " = " +
                  Quote(((EntityType)((DbScanExpression)tree.Target.Expression).Target.ElementType).KeyMembers[0].Name)
                : string.Join(", ", clauses.Select(c => Quote(((DbPropertyExpression)c.Property).Property.Name) + " = " + Scalar(c.Value)));
            return "UPDATE " + table + " SET " + sets + " WHERE " + Scalar(tree.Predicate) + Returning(tree.Returning);
        }

        private string Delete(DbDeleteCommandTree tree)
        {
            string table = Bind(tree.Target);
            return "DELETE FROM " + table + " WHERE " + Scalar(tree.Predicate);
        }

        private string Returning(DbExpression returning)
        {
            if (returning == null)
            {
                return string.Empty;
            }
            return " RETURNING " + string.Join(", ", Val(returning).Select(v => v.Value + " AS " + Quote(v.Key)));
        }
        #endregion

        #region Relational nodes
        private string NewAlias() => "t" + (_aliasCount++).ToString(CultureInfo.InvariantCulture);

        private string BindVar(string variable, Rel rel)
        {
            string alias = NewAlias();
            _vars[variable] = new KeyValuePair<string, Rel>(alias, rel);
            return alias;
        }

        private static Rel Select(string sql, IEnumerable<KeyValuePair<string, string>> values, out string columns)
        {
            var rel = new Rel();
            var list = new List<string>();
            foreach (var value in values)
            {
                string col = "c" + rel.Cols.Count.ToString(CultureInfo.InvariantCulture);
                rel.Keys.Add(value.Key);
                rel.Cols.Add(col);
                list.Add(value.Value + " AS " + Quote(col));
            }
            columns = string.Join(", ", list);
            rel.From = sql;
            return rel;
        }

        private static Rel Same(Rel input, string sql) => new Rel { From = "(" + sql + ")", Keys = input.Keys, Cols = input.Cols };

        private IEnumerable<KeyValuePair<string, string>> Columns(string prefix, string alias, Rel rel) =>
            rel.Keys.Select((k, i) => new KeyValuePair<string, string>(
                k.Length == 0 ? prefix : prefix + "." + k, alias + "." + Quote(rel.Cols[i])));

        private string OrderBy(IList<DbSortClause> keys) =>
            " ORDER BY " + string.Join(", ", keys.Select(k => Scalar(k.Expression) + (k.Ascending ? " ASC" : " DESC")));

        /// <summary>
        /// The FROM part of a select over input, taking a sort, limit or skip of the input into the same select so
        /// that its order holds (used where the outer select keeps the rows one for one).
        /// </summary>
        private string FromOrdered(DbExpression source, string variableName, out Rel input)
        {
            string limit = string.Empty;
            if (source is DbLimitExpression limitExpression && (limitExpression.Argument is DbSortExpression || limitExpression.Argument is DbSkipExpression))
            {
                limit = " LIMIT " + Scalar(limitExpression.Limit);
                source = limitExpression.Argument;
            }

            string order = string.Empty;
            string inner = variableName;
            if (source is DbSortExpression sort)
            {
                order = OrderBy(sort.SortOrder, sort.Input.VariableName, () => Coll(sort.Input.Expression), out input, out inner);
            }
            else if (source is DbSkipExpression skip)
            {
                order = OrderBy(skip.SortOrder, skip.Input.VariableName, () => Coll(skip.Input.Expression), out input, out inner)
                        + " OFFSET " + Scalar(skip.Count);
            }
            else
            {
                input = Coll(source);
                BindVar(variableName, input);
            }

            _vars[variableName] = _vars[inner];
            return input.From + " AS " + _vars[inner].Key + order + limit;
        }

        private string OrderBy(IList<DbSortClause> keys, string variableName, Func<Rel> input, out Rel rel, out string inner)
        {
            rel = input();
            BindVar(variableName, rel);
            inner = variableName;
            return OrderBy(keys);
        }

        private Rel Coll(DbExpression e)
        {
            switch (e)
            {
                case DbScanExpression scan:
                {
                    var rel = new Rel { From = TableName(scan.Target) };
                    foreach (var member in ((EntityType)scan.Target.ElementType).Properties)
                    {
                        rel.Keys.Add(member.Name);
                        rel.Cols.Add(member.Name);
                    }
                    return rel;
                }
                case DbFilterExpression filter:
                {
                    var input = Coll(filter.Input.Expression);
                    string alias = BindVar(filter.Input.VariableName, input);
                    return Same(input, "SELECT * FROM " + input.From + " AS " + alias + " WHERE " + Scalar(filter.Predicate));
                }
                case DbProjectExpression project:
                {
                    string from = FromOrdered(project.Input.Expression, project.Input.VariableName, out _);
                    var rel = Select(null, Val(project.Projection), out string columns);
                    rel.From = "(SELECT " + columns + " FROM " + from + ")";
                    return rel;
                }
                case DbSortExpression sort:
                {
                    var input = Coll(sort.Input.Expression);
                    string alias = BindVar(sort.Input.VariableName, input);
                    return Same(input, "SELECT * FROM " + input.From + " AS " + alias + OrderBy(sort.SortOrder));
                }
                case DbSkipExpression skip:
                {
                    var input = Coll(skip.Input.Expression);
                    string alias = BindVar(skip.Input.VariableName, input);
                    return Same(input, "SELECT * FROM " + input.From + " AS " + alias + OrderBy(skip.SortOrder) + " OFFSET " + Scalar(skip.Count));
                }
                case DbLimitExpression limit:
                {
                    if (limit.Argument is DbSortExpression || limit.Argument is DbSkipExpression)
                    {
                        string from = FromOrdered(limit, "\u0001limit" + _aliasCount.ToString(CultureInfo.InvariantCulture), out Rel sorted);
                        return Same(sorted, "SELECT * FROM " + from);
                    }
                    var input = Coll(limit.Argument);
                    return Same(input, "SELECT * FROM " + input.From + " AS " + NewAlias() + " LIMIT " + Scalar(limit.Limit));
                }
                case DbDistinctExpression distinct:
                {
                    var input = Coll(distinct.Argument);
                    return Same(input, "SELECT DISTINCT * FROM " + input.From + " AS " + NewAlias());
                }
                case DbUnionAllExpression union:
                    return SetOperation(union.Left, union.Right, " UNION ALL ");
                case DbIntersectExpression intersect:
                    return SetOperation(intersect.Left, intersect.Right, " INTERSECT ");
                case DbExceptExpression except:
                    return SetOperation(except.Left, except.Right, " EXCEPT ");
                case DbJoinExpression join:
                {
                    var left = Coll(join.Left.Expression);
                    string leftAlias = BindVar(join.Left.VariableName, left);
                    var right = Coll(join.Right.Expression);
                    string rightAlias = BindVar(join.Right.VariableName, right);
                    string kind = join.ExpressionKind == DbExpressionKind.InnerJoin ? " INNER JOIN "
                        : join.ExpressionKind == DbExpressionKind.LeftOuterJoin ? " LEFT OUTER JOIN " : " FULL OUTER JOIN ";
                    var rel = Select(null, Columns(join.Left.VariableName, leftAlias, left).Concat(Columns(join.Right.VariableName, rightAlias, right)), out string columns);
                    rel.From = "(SELECT " + columns + " FROM " + left.From + " AS " + leftAlias + kind + right.From + " AS " + rightAlias + " ON " + Scalar(join.JoinCondition) + ")";
                    return rel;
                }
                case DbCrossJoinExpression cross:
                {
                    var froms = new List<string>();
                    var values = new List<KeyValuePair<string, string>>();
                    foreach (var input in cross.Inputs)
                    {
                        var rel = Coll(input.Expression);
                        string alias = BindVar(input.VariableName, rel);
                        froms.Add(rel.From + " AS " + alias);
                        values.AddRange(Columns(input.VariableName, alias, rel));
                    }
                    var result = Select(null, values, out string columns);
                    result.From = "(SELECT " + columns + " FROM " + string.Join(" CROSS JOIN ", froms) + ")";
                    return result;
                }
                case DbApplyExpression apply:
                {
                    var left = Coll(apply.Input.Expression);
                    string leftAlias = BindVar(apply.Input.VariableName, left);
                    var right = Coll(apply.Apply.Expression);
                    string rightAlias = BindVar(apply.Apply.VariableName, right);
                    string join = apply.ExpressionKind == DbExpressionKind.CrossApply
                        ? " CROSS JOIN LATERAL " + right.From + " AS " + rightAlias
                        : " LEFT JOIN LATERAL " + right.From + " AS " + rightAlias + " ON TRUE";
                    var rel = Select(null, Columns(apply.Input.VariableName, leftAlias, left).Concat(Columns(apply.Apply.VariableName, rightAlias, right)), out string columns);
                    rel.From = "(SELECT " + columns + " FROM " + left.From + " AS " + leftAlias + join + ")";
                    return rel;
                }
                case DbGroupByExpression group:
                {
                    var input = Coll(group.Input.Expression);
                    string alias = BindVar(group.Input.VariableName, input);
                    _vars[group.Input.GroupVariableName] = _vars[group.Input.VariableName];
                    var names = ((RowType)((CollectionType)group.ResultType.EdmType).TypeUsage.EdmType).Properties.Select(p => p.Name).ToList();
                    var values = new List<KeyValuePair<string, string>>();
                    for (int i = 0; i < group.Keys.Count; i++)
                    {
                        values.Add(new KeyValuePair<string, string>(names[i], Scalar(group.Keys[i])));
                    }
                    for (int i = 0; i < group.Aggregates.Count; i++)
                    {
                        values.Add(new KeyValuePair<string, string>(names[group.Keys.Count + i], Aggregate(group.Aggregates[i])));
                    }
                    var rel = Select(null, values, out string columns);
                    rel.From = "(SELECT " + columns + " FROM " + input.From + " AS " + alias +
                               (group.Keys.Count == 0 ? string.Empty : " GROUP BY " + string.Join(", ", Enumerable.Range(1, group.Keys.Count).Select(i => i.ToString(CultureInfo.InvariantCulture)))) + ")";
                    return rel;
                }
                case DbNewInstanceExpression collection:
                {
                    var rows = collection.Arguments.Select(a => Val(a).ToList()).ToList();
                    if (rows.Count == 0)
                    {
                        var empty = Select(null, new[] { new KeyValuePair<string, string>(string.Empty, "NULL") }, out string nothing);
                        empty.From = "(SELECT " + nothing + " WHERE FALSE)";
                        return empty;
                    }
                    var rel = Select(null, rows[0], out string first);
                    rel.From = "(" + string.Join(" UNION ALL ", rows.Select(r => "SELECT " + string.Join(", ", r.Select((v, i) => v.Value + " AS " + Quote(rel.Cols[i]))))) + ")";
                    return rel;
                }
                default:
                    throw new NotSupportedException("Expression " + e.ExpressionKind + " is not supported by the PostgreSQL provider.");
            }
        }

        private Rel SetOperation(DbExpression leftExpression, DbExpression rightExpression, string op)
        {
            var left = Coll(leftExpression);
            var right = Coll(rightExpression);
            string leftAlias = NewAlias(), rightAlias = NewAlias();
            return Same(left, "SELECT " + string.Join(", ", left.Cols.Select(c => leftAlias + "." + Quote(c))) + " FROM " + left.From + " AS " + leftAlias + op +
                              "SELECT " + string.Join(", ", right.Cols.Select(c => rightAlias + "." + Quote(c))) + " FROM " + right.From + " AS " + rightAlias);
        }

        private string Aggregate(DbAggregate aggregate)
        {
            var function = ((DbFunctionAggregate)aggregate).Function;
            string argument = (((DbFunctionAggregate)aggregate).Distinct ? "DISTINCT " : string.Empty) + string.Join(", ", aggregate.Arguments.Select(Scalar));
            switch (function.Name)
            {
                case "Count": return "CAST(COUNT(" + argument + ") AS int4)";
                case "BigCount": return "COUNT(" + argument + ")";
                case "Sum": return "SUM(" + argument + ")";
                case "Max": return "MAX(" + argument + ")";
                case "Min": return "MIN(" + argument + ")";
                case "Avg": return "AVG(" + argument + ")";
                default: return function.Name + "(" + argument + ")";
            }
        }
        #endregion

        #region Values
        private string Scalar(DbExpression e)
        {
            var values = Val(e).ToList();
            if (values.Count != 1)
            {
                throw new NotSupportedException("Expected a single value for " + e.ExpressionKind);
            }
            return values[0].Value;
        }

        private static KeyValuePair<string, string> One(string sql) => new KeyValuePair<string, string>(string.Empty, sql);

        /// <summary>The SQL of a value, one entry per flattened member path ("" for a primitive value).</summary>
        private IEnumerable<KeyValuePair<string, string>> Val(DbExpression e)
        {
            switch (e)
            {
                case DbVariableReferenceExpression variable:
                {
                    var bound = _vars[variable.VariableName];
                    return bound.Value.Keys.Select((k, i) => new KeyValuePair<string, string>(k, bound.Key + "." + Quote(bound.Value.Cols[i])));
                }
                case DbPropertyExpression property:
                {
                    string name = property.Property.Name;
                    return Val(property.Instance)
                        .Where(v => v.Key == name || v.Key.StartsWith(name + ".", StringComparison.Ordinal))
                        .Select(v => new KeyValuePair<string, string>(v.Key.Length == name.Length ? string.Empty : v.Key.Substring(name.Length + 1), v.Value))
                        .ToList();
                }
                case DbNewInstanceExpression instance:
                {
                    var members = ((StructuralType)instance.ResultType.EdmType).Members;
                    var result = new List<KeyValuePair<string, string>>();
                    for (int i = 0; i < instance.Arguments.Count; i++)
                    {
                        result.AddRange(Val(instance.Arguments[i]).Select(v => new KeyValuePair<string, string>(
                            v.Key.Length == 0 ? members[i].Name : members[i].Name + "." + v.Key, v.Value)));
                    }
                    return result;
                }
                case DbCaseExpression @case:
                {
                    var thens = @case.Then.Select(t => Val(t).ToList()).ToList();
                    var @else = Val(@case.Else).ToList();
                    return thens[0].Select((v, i) => new KeyValuePair<string, string>(v.Key,
                        "CASE" + string.Concat(@case.When.Select((w, j) => " WHEN " + Scalar(w) + " THEN " + thens[j][i].Value)) +
                        " ELSE " + (@else.Count > i ? @else[i].Value : "NULL") + " END"));
                }
                case DbNullExpression nullExpression:
                    return new[] { One(nullExpression.ResultType.EdmType is PrimitiveType ? "CAST(NULL AS " + StoreTypeName(nullExpression.ResultType) + ")" : "NULL") };
                default:
                    return new[] { One(Primitive(e)) };
            }
        }

        private string Primitive(DbExpression e)
        {
            switch (e)
            {
                case DbConstantExpression constant:
                    return Constant(constant.Value, constant.ResultType);
                case DbParameterReferenceExpression parameter:
                    return "@" + parameter.ParameterName;
                case DbComparisonExpression comparison:
                {
                    string op = comparison.ExpressionKind == DbExpressionKind.Equals ? " = "
                        : comparison.ExpressionKind == DbExpressionKind.NotEquals ? " <> "
                        : comparison.ExpressionKind == DbExpressionKind.LessThan ? " < "
                        : comparison.ExpressionKind == DbExpressionKind.LessThanOrEquals ? " <= "
                        : comparison.ExpressionKind == DbExpressionKind.GreaterThan ? " > " : " >= ";
                    return "(" + Scalar(comparison.Left) + op + Scalar(comparison.Right) + ")";
                }
                case DbAndExpression and:
                    return "(" + Scalar(and.Left) + " AND " + Scalar(and.Right) + ")";
                case DbOrExpression or:
                    return "(" + Scalar(or.Left) + " OR " + Scalar(or.Right) + ")";
                case DbNotExpression not:
                    return "(NOT " + Scalar(not.Argument) + ")";
                case DbIsNullExpression isNull:
                {
                    var values = Val(isNull.Argument).ToList();
                    return "(" + string.Join(" AND ", values.Select(v => v.Value + " IS NULL")) + ")";
                }
                case DbLikeExpression like:
                    return "(" + Scalar(like.Argument) + " LIKE " + Scalar(like.Pattern) +
                           (like.Escape is DbNullExpression ? string.Empty : " ESCAPE " + Scalar(like.Escape)) + ")";
                case DbInExpression @in:
                    return @in.List.Count == 0 ? "FALSE" : "(" + Scalar(@in.Item) + " IN (" + string.Join(", ", @in.List.Select(Scalar)) + "))";
                case DbIsEmptyExpression isEmpty:
                {
                    var rel = Coll(isEmpty.Argument);
                    return "(NOT EXISTS (SELECT 1 FROM " + rel.From + " AS " + NewAlias() + "))";
                }
                case DbQuantifierExpression quantifier:
                {
                    var rel = Coll(quantifier.Input.Expression);
                    string alias = BindVar(quantifier.Input.VariableName, rel);
                    string predicate = Scalar(quantifier.Predicate);
                    return quantifier.ExpressionKind == DbExpressionKind.Any
                        ? "EXISTS (SELECT 1 FROM " + rel.From + " AS " + alias + " WHERE " + predicate + ")"
                        : "(NOT EXISTS (SELECT 1 FROM " + rel.From + " AS " + alias + " WHERE NOT COALESCE(" + predicate + ", FALSE)))";
                }
                case DbElementExpression element:
                {
                    var rel = Coll(element.Argument);
                    string alias = NewAlias();
                    return "(SELECT " + alias + "." + Quote(rel.Cols[0]) + " FROM " + rel.From + " AS " + alias + " LIMIT 1)";
                }
                case DbCastExpression cast:
                    return "CAST(" + Scalar(cast.Argument) + " AS " + StoreTypeName(cast.ResultType) + ")";
                case DbArithmeticExpression arithmetic:
                {
                    if (arithmetic.ExpressionKind == DbExpressionKind.UnaryMinus)
                    {
                        return "(-" + Scalar(arithmetic.Arguments[0]) + ")";
                    }
                    string op = arithmetic.ExpressionKind == DbExpressionKind.Plus ? " + "
                        : arithmetic.ExpressionKind == DbExpressionKind.Minus ? " - "
                        : arithmetic.ExpressionKind == DbExpressionKind.Multiply ? " * "
                        : arithmetic.ExpressionKind == DbExpressionKind.Divide ? " / " : " % ";
                    return "(" + Scalar(arithmetic.Arguments[0]) + op + Scalar(arithmetic.Arguments[1]) + ")";
                }
                case DbFunctionExpression function:
                    return Function(function);
                default:
                    throw new NotSupportedException("Expression " + e.ExpressionKind + " is not supported by the PostgreSQL provider.");
            }
        }

        private static readonly Dictionary<string, string> _canonical = new Dictionary<string, string>
        {
            { "ToLower", "lower({0})" }, { "ToUpper", "upper({0})" }, { "Trim", "btrim({0})" }, { "LTrim", "ltrim({0})" },
            { "RTrim", "rtrim({0})" }, { "Length", "char_length({0})" }, { "Concat", "({0} || {1})" },
            { "Substring", "substr({0}, {1}, {2})" }, { "Left", "left({0}, {1})" }, { "Right", "right({0}, {1})" },
            { "Replace", "replace({0}, {1}, {2})" }, { "Reverse", "reverse({0})" }, { "IndexOf", "strpos({1}, {0})" },
            { "StartsWith", "(strpos({0}, {1}) = 1)" }, { "EndsWith", "(right({0}, char_length({1})) = {1})" },
            { "Contains", "(strpos({0}, {1}) > 0)" },
            { "Year", "CAST(date_part('year', {0}) AS int4)" }, { "Month", "CAST(date_part('month', {0}) AS int4)" },
            { "Day", "CAST(date_part('day', {0}) AS int4)" }, { "Hour", "CAST(date_part('hour', {0}) AS int4)" },
            { "Minute", "CAST(date_part('minute', {0}) AS int4)" }, { "Second", "CAST(floor(date_part('second', {0})) AS int4)" },
            { "Millisecond", "(CAST(floor(date_part('milliseconds', {0})) AS int4) % 1000)" },
            { "DayOfYear", "CAST(date_part('doy', {0}) AS int4)" },
            { "CurrentDateTime", "LOCALTIMESTAMP" }, { "CurrentUtcDateTime", "CAST(now() AT TIME ZONE 'UTC' AS timestamp)" },
            { "CurrentDateTimeOffset", "now()" }, { "TruncateTime", "date_trunc('day', {0})" },
            { "CreateDateTime", "make_timestamp({0}, {1}, {2}, {3}, {4}, {5})" },
            { "AddYears", "({0} + {1} * INTERVAL '1 year')" }, { "AddMonths", "({0} + {1} * INTERVAL '1 month')" },
            { "AddDays", "({0} + {1} * INTERVAL '1 day')" }, { "AddHours", "({0} + {1} * INTERVAL '1 hour')" },
            { "AddMinutes", "({0} + {1} * INTERVAL '1 minute')" }, { "AddSeconds", "({0} + {1} * INTERVAL '1 second')" },
            { "AddMilliseconds", "({0} + {1} * INTERVAL '1 millisecond')" },
            { "DiffDays", "CAST(date_part('day', date_trunc('day', {1}) - date_trunc('day', {0})) AS int4)" },
            { "DiffHours", "CAST(floor(extract(epoch FROM ({1} - {0})) / 3600) AS int4)" },
            { "DiffMinutes", "CAST(floor(extract(epoch FROM ({1} - {0})) / 60) AS int4)" },
            { "DiffSeconds", "CAST(floor(extract(epoch FROM ({1} - {0}))) AS int4)" },
            { "DiffMilliseconds", "CAST(floor(extract(epoch FROM ({1} - {0})) * 1000) AS int4)" },
            { "Abs", "abs({0})" }, { "Ceiling", "ceil({0})" }, { "Floor", "floor({0})" }, { "Power", "power({0}, {1})" },
            { "BitwiseAnd", "({0} & {1})" }, { "BitwiseOr", "({0} | {1})" }, { "BitwiseXor", "({0} # {1})" },
            { "BitwiseNot", "(~{0})" }, { "NewGuid", "gen_random_uuid()" },
        };

        private string Function(DbFunctionExpression function)
        {
            var arguments = function.Arguments.Select(a => (object)Scalar(a)).ToArray();
            string name = function.Function.Name;
            if (function.Function.NamespaceName == "Edm")
            {
                if (name == "Round" || name == "Truncate")
                {
                    return (name == "Round" ? "round(" : "trunc(") + string.Join(", ", arguments) + ")";
                }
                if (_canonical.TryGetValue(name, out string format))
                {
                    return string.Format(CultureInfo.InvariantCulture, format, arguments);
                }
                throw new NotSupportedException("Function Edm." + name + " is not supported by the PostgreSQL provider.");
            }
            return (function.Function.StoreFunctionNameAttribute ?? name) + "(" + string.Join(", ", arguments) + ")";
        }

        private string StoreTypeName(TypeUsage type)
        {
            var store = type.EdmType.NamespaceName == "Edm" ? _manifest.GetStoreType(type) : type;
            return store.EdmType.Name;
        }

        internal static DbType DbTypeOf(PrimitiveTypeKind kind)
        {
            switch (kind)
            {
                case PrimitiveTypeKind.Binary: return DbType.Binary;
                case PrimitiveTypeKind.Boolean: return DbType.Boolean;
                case PrimitiveTypeKind.Byte: return DbType.Byte;
                case PrimitiveTypeKind.DateTime: return DbType.DateTime;
                case PrimitiveTypeKind.DateTimeOffset: return DbType.DateTimeOffset;
                case PrimitiveTypeKind.Decimal: return DbType.Decimal;
                case PrimitiveTypeKind.Double: return DbType.Double;
                case PrimitiveTypeKind.Guid: return DbType.Guid;
                case PrimitiveTypeKind.Int16: return DbType.Int16;
                case PrimitiveTypeKind.Int32: return DbType.Int32;
                case PrimitiveTypeKind.Int64: return DbType.Int64;
                case PrimitiveTypeKind.Single: return DbType.Single;
                case PrimitiveTypeKind.Time: return DbType.Time;
                default: return DbType.String;
            }
        }

        private string Constant(object value, TypeUsage type)
        {
            var kind = ((PrimitiveType)type.EdmType).PrimitiveTypeKind;
            if (_parameters != null)
            {
                var parameter = new NpgsqlParameter("p" + _parameters.Count.ToString(CultureInfo.InvariantCulture), DbTypeOf(kind)) { Value = value };
                _parameters.Add(parameter);
                return "@" + parameter.ParameterName;
            }
            return Literal(value, kind);
        }

        /// <summary>A value written into the SQL text, for statements that travel without parameters.</summary>
        internal static string Literal(object value, PrimitiveTypeKind? kind = null)
        {
            switch (kind)
            {
                case PrimitiveTypeKind.Byte:
                case PrimitiveTypeKind.Int16: return "CAST(" + Literal(value) + " AS int2)";
                case PrimitiveTypeKind.Int64: return "CAST(" + Literal(value) + " AS int8)";
                case PrimitiveTypeKind.Single: return "CAST(" + Literal(value) + " AS float4)";
                case PrimitiveTypeKind.Double: return "CAST(" + Literal(value) + " AS float8)";
                case PrimitiveTypeKind.Decimal: return "CAST(" + Literal(value) + " AS numeric)";
                case PrimitiveTypeKind.String: return "CAST(" + Literal(value) + " AS text)";
            }
            switch (value)
            {
                case null: return "NULL";
                case string s: return "'" + s.Replace("'", "''") + "'";
                case bool b: return b ? "TRUE" : "FALSE";
                case Guid g: return "'" + g.ToString("D") + "'::uuid";
                case DateTime d: return "'" + d.ToString("yyyy-MM-dd HH:mm:ss.ffffff", CultureInfo.InvariantCulture) + "'::timestamp";
                case DateTimeOffset o: return "'" + o.ToString("yyyy-MM-dd HH:mm:ss.ffffffzzz", CultureInfo.InvariantCulture) + "'::timestamptz";
                case byte[] bytes: return "'\\x" + string.Concat(bytes.Select(x => x.ToString("x2", CultureInfo.InvariantCulture))) + "'::bytea";
                case Enum en: return Convert.ToInt64(en, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                case double d: return d.ToString("R", CultureInfo.InvariantCulture);
                case float f4: return f4.ToString("R", CultureInfo.InvariantCulture);
                case IFormattable f: return f.ToString(null, CultureInfo.InvariantCulture);
                default: return "'" + value.ToString().Replace("'", "''") + "'";
            }
        }
        #endregion
    }
}
