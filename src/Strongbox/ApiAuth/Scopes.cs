/*
 * Groups permission scope strings by service in nested classes, with each scope a const string and
 * several groups also offering a Public collection of their scopes. Every scope constant under
 * Documents, Junction.V2, Nexus and RecurringJobs appears in its group's Public collection, while
 * StrongboxConnect and TaxReader have none. The collections are built from the constants, so each
 * scope value is written once and reused; the collections depend on no shared state or call order.
 */
using System.Collections.Generic;

namespace Strongbox.ApiAuth
{
    public class Scopes
    {
        public class Documents
        {
            public const string Download = "documents.download";
            public const string List = "documents.list";
            public const string Upload = "documents.upload";

            /// <summary>
            /// Lists all three document scopes; as static field initializers, the arrays are built
            /// once, before the class's statics are first used.
            /// </summary>
            public static IReadOnlyCollection<string> Public = new[]
            {
                Download,
                List,
                Upload
            };
        }

        public class Junction
        {
            public class V2
            {
                /// <summary>
                /// Holds all eight V2 scopes, in an order that differs from their declaration
                /// order; the initializer can refer to nested classes declared below it because it
                /// uses only constants, which need no runtime initialization.
                /// </summary>
                public static IReadOnlyCollection<string> Public = new[]
                {
                    Accounting.Figures.Get,
                    Accounting.ChartOfAccounts.Get,
                    Accounting.FinancialModels.Get,
                    Accounting.FinancialStatements.BalanceSheet.Get,
                    Accounting.FinancialStatements.IncomeStatement.Get,
                    Accounting.FinancialStatements.CashFlowStatement.Get,
                    Accounting.Organization.Get,
                    JobEvents.List
                };

                public class Accounting
                {
                    public class Figures
                    {
                        public const string Get = "accounting.figures.get";
                    }

                    public class FinancialStatements
                    {
                        public class BalanceSheet
                        {
                            public const string Get = "accounting.financialstatements.balancesheet.get";
                        }

                        public class IncomeStatement
                        {
                            public const string Get = "accounting.financialstatements.incomestatement.get";
                        }

                        public class CashFlowStatement
                        {
                            public const string Get = "accounting.financialstatements.cashflowstatement.get";
                        }
                    }

                    public class ChartOfAccounts
                    {
                        public const string Get = "accounting.chartofaccounts.get";
                    }

                    public class Organization
                    {
                        public const string Get = "accounting.organization.get";
                    }

                    public class FinancialModels
                    {
                        public const string Get = "accounting.financialmodels.get";
                    }
                }

                public class JobEvents
                {
                    /// <summary>
                    /// Equal to Nexus.JobEvents.List, so the two cannot be told apart by value
                    /// alone.
                    /// </summary>
                    public const string List = "jobevents.list";
                }
            }
        }

        public class Nexus
        {
            /// <summary>
            /// Contains all sixteen Nexus scopes, including the two obsolete ones, so deleting
            /// Disconnect or GetOrCreate also means removing their entries here. Scope values are
            /// not uniformly prefixed: some start with sbx. and others do not.
            /// </summary>
            public static IReadOnlyCollection<string> Public = new[]
            {
                DelegatedAccessTokens.Create,
                ConnectionRequests.Create,
                ConnectionRequests.Get,
                Connections.Get,
                Connections.List,
                Connections.Delete,
                Artifacts.Download,
                Artifacts.Upload,
                Artifacts.Delete,
                AuthEvents.List,
                Connections.Disconnect,
                Connections.GetOrCreate,
                Connections.CodeChallenge,
                JobEvents.List,
                JobEvents.Finalize,
                Jobs.Create
            };

            public class AuthEvents
            {
                public const string List = "authevents.list";
            }

            public class Artifacts
            {
                public const string Download = "artifacts.download";
                public const string Upload = "artifacts.upload";
                public const string Delete = "artifacts.delete";
            }

            public class ConnectionRequests
            {
                /// <summary>
                /// Both connection-request scopes carry the sbx. prefix, as do the Get, List and
                /// Delete connection scopes below.
                /// </summary>
                public const string Create = "sbx.connectionrequests.create";

                public const string Get = "sbx.connectionrequests.get";
            }

            public class DelegatedAccessTokens
            {
                public const string Create = "sbx.delegatedaccesstokens.create";
            }

            public class Connections
            {
                public const string CodeChallenge = "connections.codechallenge";

                public const string Delete = "sbx.connections.delete";

                /// <summary>
                /// Obsolete yet still listed in Public; code that references it directly gets a
                /// compiler warning.
                /// </summary>
                [System.Obsolete]
                public const string Disconnect = "connections.disconnect";

                public const string Get = "sbx.connections.get";

                [System.Obsolete]
                public const string GetOrCreate = "connections.getsert";

                public const string List = "sbx.connections.list";
            }

            public class JobEvents
            {
                public const string Finalize = "jobevents.finalize";

                public const string List = "jobevents.list";
            }

            public class Jobs
            {
                public const string Create = "jobs.create";
            }
        }

        public class RecurringJobs
        {
            public const string Create = "recurringjobs.create";
            public const string Delete = "recurringjobs.delete";
            public const string Get = "recurringjobs.get";
            public const string Query = "recurringjobs.query";

            /// <summary>
            /// Lists all four recurring-job scopes, with Get and Query ahead of Create and Delete,
            /// unlike their declaration order.
            /// </summary>
            public static IReadOnlyCollection<string> Public = new[]
            {
                Get,
                Query,
                Create,
                Delete
            };
        }

        public class StrongboxConnect
        {
            /// <summary>
            /// The value's prefix differs from the group name, and this group has no Public
            /// collection.
            /// </summary>
            public const string Connect = "desktopapplications.connect";
        }

        public class TaxReader
        {
            public const string Transcribe = "taxreader.transcribe";
        }
    }
}
