// Stand-in for SQL Server's context connection ("context connection=true"), which exists only while
// SQL Server hosts the assembly. It keeps the members that InitMethod calls and hands each query,
// unchanged, to the local PostgreSQL database that the setting SECRMM_CONTEXT_CONNECTION names
// (an Npgsql connection string on localhost; stubs/start-database.sh makes that database ready).
using System;
using System.Data.SqlTypes;
using Npgsql;

namespace System.Data.SqlClient
{
    public sealed class SqlConnection : IDisposable
    {
        internal readonly NpgsqlConnection m_npgsqlconnection;

        public SqlConnection(string stringConnectionString_in)
        {
            // The context connection is the database of the caller's session: here, the one that the setting names.
            m_npgsqlconnection = new NpgsqlConnection(Environment.GetEnvironmentVariable("SECRMM_CONTEXT_CONNECTION"));
        }

        public void Open()
        {
            m_npgsqlconnection.Open();
        }

        public void Dispose()
        {
            m_npgsqlconnection.Dispose();
        }
    }

    public sealed class SqlCommand : IDisposable
    {
        private readonly NpgsqlCommand m_npgsqlcommand;

        public SqlCommand(string stringCommandText_in, SqlConnection sqlconnection_in)
        {
            m_npgsqlcommand = new NpgsqlCommand(stringCommandText_in, sqlconnection_in.m_npgsqlconnection);
        }

        public SqlDataReader ExecuteReader()
        {
            return new SqlDataReader(m_npgsqlcommand.ExecuteReader());
        }

        public void Dispose()
        {
            m_npgsqlcommand.Dispose();
        }
    }

    public sealed class SqlDataReader : IDisposable
    {
        private readonly NpgsqlDataReader m_npgsqldatareader;

        internal SqlDataReader(NpgsqlDataReader npgsqldatareader_in)
        {
            m_npgsqldatareader = npgsqldatareader_in;
        }

        public bool Read()
        {
            return m_npgsqldatareader.Read();
        }

        public int GetInt32(int intOrdinal_in)
        {
            return m_npgsqldatareader.GetInt32(intOrdinal_in);
        }

        public DateTime GetDateTime(int intOrdinal_in)
        {
            return m_npgsqldatareader.GetDateTime(intOrdinal_in);
        }

        public SqlString GetSqlString(int intOrdinal_in)
        {
            return m_npgsqldatareader.IsDBNull(intOrdinal_in) ? SqlString.Null : new SqlString(m_npgsqldatareader.GetString(intOrdinal_in));
        }

        public void Dispose()
        {
            m_npgsqldatareader.Dispose();
        }
    }
}
