// Stand-in for Microsoft SQL Server, written for this project: MERGE, run as an UPDATE ... FROM or a DELETE of the target
// rows that match the source and an INSERT of the source rows that match no target row.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SqlServerStandIn
{
    public sealed partial class SqlEngine
    {
        /// <summary>
        /// MERGE [INTO] target [[AS] alias] USING source ON condition with the clauses WHEN MATCHED THEN UPDATE SET ... | DELETE
        /// and WHEN NOT MATCHED [BY TARGET] THEN INSERT (columns) VALUES (values); returns the count of the rows changed.
        /// </summary>
        private StatementResult Merge(Session session, List<Token> t, IReadOnlyList<Parameter> parameters)
        {
            int i = t.Count > 1 && t[1].Is("INTO") ? 2 : 1, start = i;
            SqlRewriter.ReadObjectName(t, ref i);
            List<Token> target = t.GetRange(start, i - start);
            int usingAt = TopLevel(t, i, "USING"), onAt = TopLevel(t, usingAt, "ON");
            List<Token> alias = t.GetRange(i, usingAt - i).Where(x => !x.Is("AS")).ToList();
            if (alias.Count > 0) target = target.Concat(Words("AS")).Concat(alias).ToList();
            List<Token> source = t.GetRange(usingAt + 1, onAt - usingAt - 1);
            var whens = new List<int>();
            for (int k = onAt, depth = 0; k < t.Count; k++)
            {
                depth += t[k].IsSymbol("(") || t[k].Is("CASE") ? 1 : t[k].IsSymbol(")") || t[k].Is("END") ? -1 : 0;
                if (depth == 0 && t[k].Is("WHEN")) whens.Add(k);
            }

            if (whens.Count == 0) throw new SqlError(102, "Incorrect syntax near 'ON'.", 15);
            List<Token> condition = t.GetRange(onAt + 1, whens[0] - onAt - 1);
            var result = new StatementResult { RowCount = 0 };
            for (int w = 0; w < whens.Count; w++)
            {
                int end = w + 1 < whens.Count ? whens[w + 1] : t.Count, then = TopLevel(t, whens[w], "THEN");
                bool matched = t[whens[w] + 1].Is("MATCHED"), byTarget = !matched && t[whens[w] + 3].Is("BY") && t[whens[w] + 4].Is("TARGET");
                if (then != whens[w] + (matched ? 2 : byTarget ? 5 : 3) || then + 1 >= end)
                    throw new SqlError(102, "The stand-in runs MERGE clauses WHEN [NOT] MATCHED THEN ... without further conditions.", 15);
                List<Token> action = t.GetRange(then + 1, end - then - 1), statement;
                if (matched && action[0].Is("UPDATE"))
                {
                    statement = Words("UPDATE").Concat(target).Concat(action.Skip(1)).Concat(Words("FROM")).Concat(source).Concat(Words("WHERE"))
                        .Concat(condition).ToList();
                }
                else if (matched && action[0].Is("DELETE"))
                {
                    statement = Words("DELETE FROM").Concat(target).Concat(Words("WHERE EXISTS (SELECT 1 FROM")).Concat(source).Concat(Words("WHERE"))
                        .Concat(condition).Concat(Words(")")).ToList();
                }
                else if (!matched && action[0].Is("INSERT") && action.FindIndex(x => x.Is("VALUES")) is int values && values > 0)
                {
                    statement = Words("INSERT INTO").Concat(t.GetRange(start, i - start)).Concat(action.Skip(1).Take(values - 1)).Concat(Words("SELECT"))
                        .Concat(action.Skip(values + 2).Take(action.Count - values - 3)).Concat(Words("FROM")).Concat(source)
                        .Concat(Words("WHERE NOT EXISTS (SELECT 1 FROM")).Concat(target).Concat(Words("WHERE")).Concat(condition).Concat(Words(")")).ToList();
                }
                else
                {
                    throw new SqlError(102, $"Incorrect syntax near '{action[0].Text}'.", 15);
                }

                result.RowCount += Math.Max(0, Query(session, statement, parameters, 0).RowCount);
            }

            session.LastRowCount = result.RowCount;
            return result;
        }

        private static List<Token> Words(string sql) => SqlRewriter.Tokenize(sql);

        /// <summary>Index of the first word at parenthesis depth 0 from position i on.</summary>
        private static int TopLevel(List<Token> t, int i, string word)
        {
            for (int depth = 0; i < t.Count; i++)
            {
                depth += t[i].IsSymbol("(") ? 1 : t[i].IsSymbol(")") ? -1 : 0;
                if (depth == 0 && t[i].Is(word)) return i;
            }

            throw new SqlError(102, $"Incorrect syntax: {word} expected.", 15);
        }
    }
}
